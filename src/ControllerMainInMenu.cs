/*
 * Drives a MainCharacter through a scripted demo loop: run right then left, jump, crouch-move
 * right then left, shoot or spin, then back to running. Update calls every phase method each
 * frame, and each one returns unless its flag is set. Only timed coroutines and Invoke calls move
 * the loop from one phase to the next, and paired check flags make sure each timer starts once per
 * phase.
 */
using UnityEngine;
using System.Collections;

public class ControllerMainInMenu : MonoBehaviour {
	private bool end;
	public GameObject _player;
	private bool running;
	private bool jumping;
	private bool shotting;
	private bool crouching;

	private float _horizontalMove = 0.5f;
	private float _verticalMove = -1f;

	private bool checkRun1;
	/// <summary>
	/// Starts true so that the first RunStart launches WaitForRun1. That coroutine clears this flag
	/// a second later, letting the next frame start WaitForRun2, which in turn clears checkRun1 for
	/// the next loop.
	/// </summary>
	private bool checkRun2 = true;

	private bool checkJump;

	private bool checkCrouch1;
	/// <summary>
	/// Same pairing as the run flags: WaitForCrouch1 clears this after 2 s and reverses direction,
	/// and WaitForCrouch2 ends the crouch phase 3 s later.
	/// </summary>
	private bool checkCrouch2 = true;

	private bool checkShotting1;
	private bool checkShotting2;
	private bool checkShotting3;

	/// <summary>
	/// Loop count for WaitShotting and WaitSpin; each pass makes two calls 0.5 s apart, so 4 gives
	/// 8 calls over 4 s, inside the 4.25 s before the phase ends.
	/// </summary>
	public int numberShortORSpin = 4;

	// Use this for initialization
	void Start () {
		running = true;
		
	}
	
	// Update is called once per frame
	void Update () {
		if (_player == null)
			return;
		RunStart ();
		Jump ();
		Shot ();
		Crouching ();
	}

	void RunStart () {
		if (running == false)
			return;

		_player.GetComponent<MainCharacter> ().SetHorizontalMove (_horizontalMove);
		_player.GetComponent<MainCharacter> ().SetVerticalMove (0);
		_player.GetComponent<MainCharacter> ().RunStart ();

		if (checkRun1 == false) {
			checkRun1 = true;
			StartCoroutine ("WaitForRun1");
		} else if (checkRun2 == false) {
			checkRun2 = true;
			StartCoroutine ("WaitForRun2");
		}
	}

	IEnumerator WaitForRun1() {
		yield return new WaitForSeconds (1);
		checkRun2 = false;
		_horizontalMove = -0.5f;
	}

	IEnumerator WaitForRun2() {
		yield return new WaitForSeconds (1);
		checkRun1 = false;
		running = false;
		_horizontalMove = 0.5f;
		jumping = true;
	}

	void Jump() {
		if (jumping == false)
			return;

		if (checkJump == false) {
			checkJump = true;
			_player.GetComponent<MainCharacter>().JumpStart();
			StartCoroutine ("WaitForJump");
		}
	}

	IEnumerator WaitForJump() {
		yield return new WaitForSeconds (0.35f);
		jumping = false;
		checkJump = false;
		crouching = true;
		_verticalMove = -0.5f;
	}

	void Crouching() {
		if (crouching == false)
			return;
		
		_player.GetComponent<MainCharacter> ().SetHorizontalMove (_horizontalMove);
		_player.GetComponent<MainCharacter> ().SetVerticalMove (_verticalMove);
		_player.GetComponent<MainCharacter> ().RunStart ();

		if (checkCrouch1 == false) {
			checkCrouch1 = true;
			StartCoroutine ("WaitForCrouch1");
		} else if (checkCrouch2 == false) {
			checkCrouch2 = true;
			StartCoroutine ("WaitForCrouch2");
		}
	}

	IEnumerator WaitForCrouch1() {
		yield return new WaitForSeconds (2);
		checkCrouch2 = false;
		_horizontalMove = -0.5f;
		
	}

	IEnumerator WaitForCrouch2() {
		yield return new WaitForSeconds (3);
		checkCrouch1 = false;
		crouching = false;
		_verticalMove = 0;
		_horizontalMove = 0.5f;
		shotting = true;
	}

	void Shot() {
		if (shotting == false)
			return;

		// A status of 1 or less skips shooting and returns straight to running.
		if (_player.GetComponent<MainCharacter>().status <= 1) {
			shotting = false;
			running = true;
			return;
		}

		// Input set by the crouch phase is left unchanged until the character is grounded.
		if(_player.GetComponent<MainCharacter>()._controller.State.IsGrounded) {
			_player.GetComponent<MainCharacter> ().SetHorizontalMove (0);
			_player.GetComponent<MainCharacter> ().SetVerticalMove (0);
		}

		// Status 3 runs the spin sequence and any other value runs shots; Invoke ends the phase
		// after 4.25 s, separately from the coroutine's own timing.
		if (_player.GetComponent<MainCharacter> ().status != 3) {  // Shotting
			if (checkShotting1 == false) {
				checkShotting1 = true;
				StartCoroutine ("WaitShotting");
				Invoke("WaitForShotting", 4.25f);
			}
		} else {  // Spin
			if (checkShotting2 == false) {
				checkShotting2 = true;
				StartCoroutine ("WaitSpin");
				Invoke("WaitForSpin", 4.25f);
			}
		}
	}

	IEnumerator WaitShotting() {
		for (int i = 0; i < numberShortORSpin; i++) {
			_player.GetComponent<MainCharacter> ().Shotting ();
			yield return new WaitForSeconds (0.5f);
			_player.GetComponent<MainCharacter> ().Shotting ();
			yield return new WaitForSeconds (0.5f);
		}
	}

	IEnumerator WaitSpin() {
		for (int i = 0; i < numberShortORSpin; i++) {
			_player.GetComponent<MainCharacter> ().Spin ();
			yield return new WaitForSeconds (0.5f);
			_player.GetComponent<MainCharacter> ().Spin ();
			yield return new WaitForSeconds (0.5f);
		}
	}

	void WaitForShotting() {
		checkShotting1 = false;
		shotting = false;
		running = true;
	}

	void WaitForSpin() {
		checkShotting2 = false;
		shotting = false;
		running = true;
	}
}
