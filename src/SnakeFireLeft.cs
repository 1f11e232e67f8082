/*
 * Runs an enemy snake that patrols along x between its start and start plus Length, shoots
 * diagonal projectiles at the player, can be frozen in ice for a while, and dies on contact with
 * kill tags, fire shots or certain enemy states. Start must run first: it normalises Rotate,
 * records the start x and startVelocity, and finds the Player-tagged transform. Update then
 * handles patrol reversal, stopping near the player, freezing, facing and firing, in that order,
 * every frame. Invoke calls and coroutines reset VelocityX, Sleep, check and the ice flags after
 * fixed delays, while the trigger and visibility callbacks only set flags that Update acts on.
 */
using UnityEngine;
using System.Collections;

public class SnakeFireLeft : MonoBehaviour {

	private DG.Tweening.Tweener myAnim;
	/// <summary>
	/// Replaced in Start by the transform of the object tagged Player, so any inspector value is
	/// overwritten.
	/// </summary>
	public Transform MainCharactor;
	private tk2dSpriteAnimator animator;
	/// <summary>
	/// World x recorded in Start; the patrol runs from here to here plus Length, and both firing
	/// zones are measured from it.
	/// </summary>
	private float positionSnakeStart;
	public GameObject Fire;

	/// <summary>
	/// Magnitudes of the projectile velocity; each fire method picks the signs, so with positive
	/// values the x sign sends every shot toward the player's side.
	/// </summary>
	public float speedFireX;
	public float speedFireY;

	/// <summary>
	/// Ice block from the latest Ice call; WaitForFrozen destroys it.
	/// </summary>
	private GameObject cloneIce;
	public GameObject CubeIce;

	/// <summary>
	/// check gates firing: a shot clears it and WaitForCheck restores it after 5 s. checkIce is
	/// true while frozen. startCubeIce is raised by an Ice projectile and cleared when the freeze
	/// ends, so Ice hits during a freeze are dropped.
	/// </summary>
	public bool check = true,checkIce,startCubeIce;

	/// <summary>
	/// Set on death; it stops Update replaying the frozen animation during the 0.1 s before the
	/// object is destroyed.
	/// </summary>
	public bool snakeDie;
	/// <summary>
	/// While true, Update drives the body at VelocityX and enables the BoxCollider2D; while false
	/// the collider is off and velocity is not written.
	/// </summary>
	public bool startSnake;
	public float VelocityX;
	/// <summary>
	/// Copy of the inspector VelocityX taken in Start; patrol speeds are always plus or minus this
	/// value.
	/// </summary>
	public float startVelocity;
	/// <summary>
	/// True whenever VelocityX is zero or positive, that is, heading toward +x.
	/// </summary>
	public bool Left;
	/// <summary>
	/// Raised at each patrol end and cleared by WaitForSleep 1 s later; while it is raised, the
	/// speed restore in Update is skipped.
	/// </summary>
	public bool Sleep;
	/// <summary>
	/// Record which end was reached last; they gate the speed restore so it only reapplies the
	/// direction chosen at that end.
	/// </summary>
	public bool StartLeft,StartRight;
	/// <summary>
	/// True while the player is within 1 unit horizontally.
	/// </summary>
	public bool checkPlayer;
	/// <summary>
	/// Lets the EnemyE00 RunFast branch of the trigger handler run at most once.
	/// </summary>
	public bool checkEnemyE00;
	public GameObject SnakeDie;
	/// <summary>
	/// Patrol span along +x from positionSnakeStart.
	/// </summary>
	public float Length;
	/// <summary>
	/// Inspector z rotation in degrees. Start replaces it with the resulting euler z in the range 0
	/// to 360, so -90 reads back near 270. Only 90 and 270 enable the stop and facing logic.
	/// </summary>
	public int Rotate;
	/// <summary>
	/// Y scale, applied in Start and on every frame where the facing is set; the x scale is only
	/// ever plus or minus 1.
	/// </summary>
	public float Scale;

	/// <summary>
	/// Chooses between the two firing zones in Update; both are measured from positionSnakeStart.
	/// </summary>
	public bool checkSide;
	/// <summary>
	/// Largest horizontal gap to the player, on either side, at which a shot is allowed.
	/// </summary>
	public float distance;

	/// <summary>
	/// X offset of the ice block from the snake when Ice places it.
	/// </summary>
	public float distanceCubeIce;
	private void Start ()
	{
		// Adds Rotate to the existing z rotation; the next step reads the combined angle back so
		// later checks compare against the real orientation.
		GetComponent <Transform> ().Rotate (0.0f, 0.0f, Rotate);
		// eulerAngles lies in 0 to 360 and the cast truncates, so Rotate becomes a whole number in
		// that range.
		Rotate = (int)GetComponent <Transform> ().localRotation.eulerAngles.z;
		GetComponent <Transform> ().localScale = new Vector3 (1.0f, Scale, 1.0f);
		// Captures the patrol speed before any reversal changes VelocityX.
		startVelocity = VelocityX;
		positionSnakeStart = transform.position.x;
		animator = GetComponent <tk2dSpriteAnimator>();
		{
			// Needs an object tagged Player; without one, g is null and the next line throws.
			GameObject g = GameObject.FindGameObjectWithTag ("Player");
			MainCharactor = g.transform;
		}
	}
	private void Update ()
	{
		// Only horizontal distance counts, so a player directly above or below is treated as near.
		if (Mathf.Abs (GetComponent <Transform> ().position.x - MainCharactor.transform.position.x) <= 1.0f) {
			checkPlayer = true;
		} else {
			checkPlayer = false;
		}
		// Direction is re-derived from VelocityX each frame. Because of this, a reversal block
		// below runs again on each later frame until the delayed Invoke flips the sign, each time
		// queuing another Invoke and WaitForSleep; the queued calls all write the same values.
		if (VelocityX >= 0.0f) {
			Left = true;
		} else {
			Left = false;
		}
		if (startSnake == true) {
			GetComponent <Rigidbody2D>().velocity = new Vector2 (VelocityX, 0.0f);
			GetComponent <BoxCollider2D>().enabled = true;
		}else{
			GetComponent <BoxCollider2D>().enabled = false;
		}
		if (checkIce == true) {
			gameObject.layer = LayerMask.NameToLayer("Default");
		} else {
			gameObject.layer = LayerMask.NameToLayer("Enemy");
		}
		// Far end. Example: start 10, Length 3, VelocityX 2: at x of 13 or more the body sleeps,
		// the flags switch to StartRight, WaitForSleep clears Sleep after 1 s, and VelocityRight
		// sets -2 after 2 s. Clearing Left lets the near-end check below run in the same frame,
		// but start minus x is -3 there, so it does not fire.
		if (Left == true) {
			if (GetComponent <Transform> ().position.x - positionSnakeStart >= Length) {
				GetComponent <Rigidbody2D> ().Sleep ();
				Sleep = true;
				StartRight = true;
				StartLeft = false;
				Left = false;
				Invoke ("VelocityRight", 2.0f);
				StartCoroutine ("WaitForSleep");
			}
		}
		// Near end: once x is back at or behind the start, the mirror steps queue VelocityLeft.
		// With a negative inspector VelocityX this fires on the very first frame, because x equals
		// the start.
		if (Left == false) {
			if (positionSnakeStart - GetComponent <Transform> ().position.x >= 0.0f) {
				GetComponent <Rigidbody2D> ().Sleep ();
				Sleep = true;
				StartLeft = true;
				StartRight = false;
				Left = true;
				Invoke ("VelocityLeft", 2.0f);
				StartCoroutine ("WaitForSleep");
			}
		}
		// Facing 90: while the player is within 1 unit horizontally, the snake stops being driven,
		// with its collider off, when it is within 0.01 of the far end; otherwise it keeps moving.
		// Both stop checks are skipped while frozen, so the freeze's startSnake false holds, and
		// other Rotate values leave startSnake untouched here.
		if (Rotate == 90 && checkIce == false) {
			if (checkPlayer == true) {
				if (Mathf.Abs (GetComponent <Transform> ().position.x - positionSnakeStart - Length) <= 0.01f) {
					startSnake = false;
				} else {
					startSnake = true;
				}
			} else {
				startSnake = true;
			}
		}
		if (Rotate == 270 && checkIce == false) {
			
			if (checkPlayer == true) {
				// For Rotate 270 it halts within 0.01 of the start x, or past it after the stop there.
				if (GetComponent <Transform> ().position.x - positionSnakeStart <= 0.01f) {
					startSnake = false;
				} else {
					startSnake = true;
				}
			} else {
				startSnake = true;
			}
		}
		// Restores speed inside the span once Sleep is cleared, but only in the direction chosen
		// at the last end. Until an end is reached, StartLeft and StartRight keep their inspector
		// values, so the inspector VelocityX stays in force.
		if (Left == true) {
			if (GetComponent <Transform> ().position.x - positionSnakeStart < Length && Sleep == false && StartLeft == true ) {
				VelocityX = startVelocity;
			}
		}
		if (Left == false) {
			if (positionSnakeStart - GetComponent <Transform> ().position.x < Length && Sleep == false && StartRight == true) {
				VelocityX = -startVelocity;
			}
		}
		// Consumes an Ice hit once. checkIce blocks re-entry until WaitForFrozen clears it 8 s
		// later, and setting startSnake false turns the collider off for the freeze.
		if (startCubeIce == true && checkIce == false) {
			GetComponent <Rigidbody2D> ().Sleep ();
			startSnake = false;
			Ice ();
			checkIce = true;
			StartCoroutine ("WaitForFrozen");
		}
		// Replayed every frame while frozen; snakeDie stops it once a death has been registered.
		if (checkIce == true && snakeDie == false) {
			animator.Play ("SnakeFrozen");
		} 
		// Faces the player vertically. For 270 the x scale is +1 when the snake is at or below the
		// player and -1 above; 90 uses the opposite signs. Frozen snakes keep their last facing,
		// and this replaces the scale set in Start.
		if (Rotate == 270 && checkIce == false) {
			if (transform.position.y <= MainCharactor.transform.position.y) {
				transform.localScale = new Vector3 (1.0f, Scale, 1.0f);
			} else {
				transform.localScale = new Vector3 (-1.0f, Scale, 1.0f);
			}
		}
		if (Rotate == 90 && checkIce == false) {
			if (transform.position.y <= MainCharactor.transform.position.y) {
				transform.localScale = new Vector3 (-1.0f, Scale, 1.0f);
			} else {
				transform.localScale = new Vector3 (1.0f, Scale, 1.0f);
			}
		}

		// Each block pairs a side with a height. If the snake is right of the player by 0 to
		// distance it fires toward -x, and if left of it, toward +x. If it is at or above the
		// player it fires with -speedFireY, and at or below with +speedFireY. The shot spawns 0.5
		// s after the clip starts.
		if (checkSide == true) {
			// When checkSide is true the snake fires only once it is at least 1.5 beyond its
			// start.
			if (transform.position.x - MainCharactor.transform.position.x >= 0.0f && transform.position.x - MainCharactor.transform.position.x <= distance && transform.position.y >= MainCharactor.transform.position.y && check == true && checkIce == false) {

				if (transform.position.x - positionSnakeStart >= 1.5f) {
					animator.Play ("SnakeLeftLow");
					Invoke ("snakeFireLeftLow", 0.5f);
					// Clearing check makes the later blocks fail in the same frame, so on ties
					// only the first match fires; for example, a player at exactly the same x and
					// y gets a left low shot.
					check = false;
					StartCoroutine ("WaitForCheck");
				}
			}
			if (transform.position.x - MainCharactor.transform.position.x >= 0.0f && transform.position.x - MainCharactor.transform.position.x <= distance && transform.position.y <= MainCharactor.transform.position.y && check == true && checkIce == false) {
				if (transform.position.x - positionSnakeStart >= 1.5f) {
					animator.Play ("SnakeLeftHigh");
					Invoke ("snakeFireLeftHigh", 0.5f);
					check = false;
					StartCoroutine ("WaitForCheck");
				}
			}
			// The right-side blocks reuse the SnakeLeftLow and SnakeLeftHigh clips even though the
			// shot goes toward +x.
			if (transform.position.x - MainCharactor.transform.position.x <= 0.0f && transform.position.x - MainCharactor.transform.position.x >= -distance && transform.position.y >= MainCharactor.transform.position.y && check == true && checkIce == false) {
				if (transform.position.x - positionSnakeStart >= 1.5f) {
					animator.Play ("SnakeLeftLow");
					Invoke ("snakeFireRightLow", 0.5f);
					check = false;
					StartCoroutine ("WaitForCheck");
				}
			}

			if (transform.position.x - MainCharactor.transform.position.x <= 0.0f && transform.position.x - MainCharactor.transform.position.x >= -distance && transform.position.y <= MainCharactor.transform.position.y && check == true && checkIce == false) {
				if (transform.position.x - positionSnakeStart >= 1.5f) {
					animator.Play ("SnakeLeftHigh");
					Invoke ("snakeFireRightHigh", 0.5f);
					check = false;
					StartCoroutine ("WaitForCheck");
				}
			}
		}
		// The same four zones apply, but a shot is allowed only while x is at most 0.1 past the
		// start, so with checkSide false the snake fires near its start or anywhere behind it.
		if (checkSide == false) {
			if (transform.position.x - MainCharactor.transform.position.x >= 0.0f && transform.position.x - MainCharactor.transform.position.x <= distance && transform.position.y >= MainCharactor.transform.position.y && check == true && checkIce == false) {

				// Example: with start 10, x of 10.05 may fire, but x of 10.2 may not.
				if (transform.position.x - positionSnakeStart <= 0.1f) {
					animator.Play ("SnakeLeftLow");
					Invoke ("snakeFireLeftLow", 0.5f);
					check = false;
					StartCoroutine ("WaitForCheck");
				}
			}
			if (transform.position.x - MainCharactor.transform.position.x >= 0.0f && transform.position.x - MainCharactor.transform.position.x <= distance && transform.position.y <= MainCharactor.transform.position.y && check == true && checkIce == false) {

				if (transform.position.x - positionSnakeStart <= 0.1f) {
					animator.Play ("SnakeLeftHigh");
					Invoke ("snakeFireLeftHigh", 0.5f);
					check = false;
					StartCoroutine ("WaitForCheck");
				}
			}
			if (transform.position.x - MainCharactor.transform.position.x <= 0.0f && transform.position.x - MainCharactor.transform.position.x >= -distance && transform.position.y >= MainCharactor.transform.position.y && check == true && checkIce == false) {

				if (transform.position.x - positionSnakeStart <= 0.1f) {
					animator.Play ("SnakeLeftLow");
					Invoke ("snakeFireRightLow", 0.5f);
					check = false;
					StartCoroutine ("WaitForCheck");
				}
			}
			if (transform.position.x - MainCharactor.transform.position.x <= 0.0f && transform.position.x - MainCharactor.transform.position.x >= -distance && transform.position.y <= MainCharactor.transform.position.y && check == true && checkIce == false) {

				if (transform.position.x - positionSnakeStart <= 0.1f) {
					animator.Play ("SnakeLeftHigh");
					Invoke ("snakeFireRightHigh", 0.5f);
					check = false;
					StartCoroutine ("WaitForCheck");
				}
			}
		}
	}

	/// <summary>
	/// Spawns Fire at the snake's x and y with z forced to 0 and sends it toward -x and -y; the
	/// other three methods differ only in these signs.
	/// </summary>
	private void snakeFireLeftLow ()
	{
		GameObject fire = Instantiate (Fire);
		fire.transform.position = new Vector3 (GetComponent <Transform> ().position.x, GetComponent <Transform> ().position.y, 0.0f);
		fire.GetComponent <Rigidbody2D> ().velocity = new Vector2 (-speedFireX, -speedFireY);
	}
	private void snakeFireLeftHigh ()
	{
		GameObject fire = Instantiate (Fire);
		fire.transform.position = new Vector3 (GetComponent <Transform> ().position.x, GetComponent <Transform> ().position.y, 0.0f);
		fire.GetComponent <Rigidbody2D> ().velocity = new Vector2 (-speedFireX, speedFireY);
	}
	private void snakeFireRightLow ()
	{
		GameObject fire = Instantiate (Fire);
		fire.transform.position = new Vector3 (GetComponent <Transform> ().position.x, GetComponent <Transform> ().position.y, 0.0f);
		fire.GetComponent <Rigidbody2D> ().velocity = new Vector2 (speedFireX, -speedFireY);
	}
	private void snakeFireRightHigh ()
	{
		GameObject fire = Instantiate (Fire);
		fire.transform.position = new Vector3 (GetComponent <Transform> ().position.x, GetComponent <Transform> ().position.y, 0.0f);
		fire.GetComponent <Rigidbody2D> ().velocity = new Vector2 (speedFireX, speedFireY);
	}
	/// <summary>
	/// Fire cooldown: check returns 5 s after the shot was scheduled.
	/// </summary>
	private IEnumerator WaitForCheck ()
	{
		yield return new WaitForSeconds (5.0f);
		check = true;
	}
	/// <summary>
	/// Places the block at the snake's position plus distanceCubeIce on x, turned 90 degrees about
	/// z and parented to the snake so it follows it.
	/// </summary>
	public void Ice ()
	{
		cloneIce = Instantiate (CubeIce, transform.position, Quaternion.Euler (0.0f, 0.0f, 90.0f));
		Vector3 icePosition;
		icePosition = new Vector3 (transform.position.x + distanceCubeIce, transform.position.y, transform.position.z);
		cloneIce.transform.SetParent (transform);
		cloneIce.transform.position = icePosition;
	}
	/// <summary>
	/// Ends a freeze after 8 s: it removes the block, clears checkIce and startCubeIce, and sets
	/// startSnake true, so the snake is driven again even if it had been stopped before freezing.
	/// </summary>
	private IEnumerator WaitForFrozen ()
	{
		yield return new WaitForSeconds (8.0f);
		Destroy (cloneIce);
		checkIce = false;
		startSnake = true;
		startCubeIce = false;
	}
	/// <summary>
	/// Clears Sleep 1 s after an end is reached, one second before the delayed velocity flip.
	/// </summary>
	private IEnumerator WaitForSleep ()
	{
		yield return new WaitForSeconds (1.0f);
		Sleep = false;
	}
	/// <summary>
	/// Invoked 2 s after the far end; sends the snake toward -x.
	/// </summary>
	public void VelocityRight ()
	{
		VelocityX = -startVelocity;
	}
	/// <summary>
	/// Invoked 2 s after the near end; sends the snake toward +x.
	/// </summary>
	public void VelocityLeft ()
	{
		VelocityX = startVelocity;
	}
	/// <summary>
	/// Unity calls this when a renderer on the object becomes visible to a camera. It turns Update,
	/// the animator and the sprite back on and resumes movement unless the snake is frozen.
	/// </summary>
	public void OnBecameVisible ()
	{
		enabled = true;
		GetComponent <tk2dSpriteAnimator>().enabled = true;
		GetComponent <tk2dSprite> ().enabled = true;
		if (checkIce == false) {
			startSnake = true;
		}
	}
	/// <summary>
	/// Off screen, Update stops and the body sleeps. startSnake is cleared only when not frozen, so
	/// a freeze keeps its state.
	/// </summary>
	public void OnBecameInvisible ()
	{
		enabled = false;
		GetComponent <tk2dSpriteAnimator>().enabled = false;
		GetComponent <tk2dSprite> ().enabled = false;
		GetComponent <Rigidbody2D> ().Sleep ();
		if (checkIce == false) {
			startSnake = false;
		}
	}
	/// <summary>
	/// Each check is a separate if, so one contact can run several kill branches and spawn several
	/// SnakeDie objects. Every kill spawns SnakeDie and destroys the snake after 0.1 s.
	/// </summary>
	private void OnTriggerEnter2D (Collider2D collider)
	{
		if (collider.tag == "KillAll") {
			Instantiate (SnakeDie, GetComponent <Transform> ().position, Quaternion.Euler (0.0f, 0.0f, -Rotate));
			Destroy (gameObject, 0.1f);
			snakeDie = true;
		}
		// ProjectileMain colliders must carry ProjectileB, since GetComponent is dereferenced
		// directly. Fire kills; Ice only raises startCubeIce, and Update starts the freeze on its
		// next frame.
		if (collider.tag == "ProjectileMain") {
			if (collider.gameObject.GetComponent<ProjectileB> ().NameProjectile == "Fire") {
				Instantiate (SnakeDie, GetComponent <Transform> ().position, Quaternion.Euler (0.0f, 0.0f, -Rotate));
				Destroy (gameObject, 0.1f);
				snakeDie = true;
			}
			if (collider.gameObject.GetComponent<ProjectileB> ().NameProjectile == "Ice") {
				startCubeIce = true;
			}
		}
		if (collider.tag == "Kill") {
			Instantiate (SnakeDie, GetComponent <Transform> ().position, Quaternion.Euler (0.0f, 0.0f, -Rotate));
			Destroy (gameObject, 0.1f);
			snakeDie = true;
		}
		// Enemy contact kills only in these states: RunFast for EnemyE00 and Enemy1; Spin for
		// Enemy1, EnemyE01 and EnemyE16; Sleep while held for Enemy1 and EnemyE01; or Frozen for
		// each type checked below.
		if (collider.tag == "Enemy") {
			if (collider.gameObject.GetComponent<EnemyE00>() != null && checkEnemyE00 == false) {
				if(collider.gameObject.GetComponent<EnemyE00>().EnemyState.RunFast == true){
					checkEnemyE00 = true;
					Instantiate (SnakeDie, GetComponent <Transform> ().position, Quaternion.Euler (0.0f, 0.0f, -Rotate));
					Destroy (gameObject, 0.1f);
					snakeDie = true;
				}
			}
			if (collider.gameObject.GetComponent<Enemy1>() != null ) {
				if(collider.gameObject.GetComponent<Enemy1>().EnemyState.RunFast == true){
					Instantiate (SnakeDie, GetComponent <Transform> ().position, Quaternion.Euler (0.0f, 0.0f, -Rotate));
					Destroy (gameObject, 0.1f);
					snakeDie = true;
				}
			}
			if (collider.gameObject.GetComponent<Enemy1> () != null) {
				if (collider.gameObject.GetComponent<Enemy1> ().EnemyState.Spin == true) {
					Instantiate (SnakeDie, GetComponent <Transform> ().position, Quaternion.Euler (0.0f, 0.0f, -Rotate));
					Destroy (gameObject, 0.1f);
					snakeDie = true;
				}
				// The held-while-asleep kill spawns SnakeDie with no rotation, unlike the other
				// kills, which use -Rotate.
				if (collider.gameObject.GetComponent<Enemy1> ().EnemyState.Sleep == true && collider.gameObject.GetComponent<Enemy1> ().holding == true) {
					Instantiate (SnakeDie, GetComponent <Transform> ().position, Quaternion.identity);
					Destroy (gameObject, 0.1f);
					snakeDie = true;
				}
			}
			if (collider.gameObject.GetComponent<EnemyE01> () != null) {
				if (collider.gameObject.GetComponent<EnemyE01> ().EnemyState.Spin == true) {
					Instantiate (SnakeDie, GetComponent <Transform> ().position, Quaternion.Euler (0.0f, 0.0f, -Rotate));
					Destroy (gameObject, 0.1f);
					snakeDie = true;
				}
				if (collider.gameObject.GetComponent<EnemyE01> ().EnemyState.Sleep == true && collider.gameObject.GetComponent<EnemyE01> ().holding == true) {
					Instantiate (SnakeDie, GetComponent <Transform> ().position, Quaternion.identity);
					Destroy (gameObject, 0.1f);
					snakeDie = true;
				}
			}
			if (collider.gameObject.GetComponent<EnemyE16> () != null) {
				if (collider.gameObject.GetComponent<EnemyE16> ().EnemyState.Spin == true ) {
					Instantiate (SnakeDie, GetComponent <Transform> ().position, Quaternion.Euler (0.0f, 0.0f, -Rotate));
					Destroy (gameObject, 0.1f);
					snakeDie = true;
				}
			}
			if (collider.gameObject.GetComponent<Enemy1>() != null) {
				if (collider.gameObject.GetComponent<Enemy1> ().EnemyState.Frozen == true) {
					Instantiate (SnakeDie, GetComponent <Transform> ().position, Quaternion.Euler (0.0f, 0.0f, -Rotate));
					Destroy (gameObject, 0.1f);
					snakeDie = true;
				}
			}
			if (collider.gameObject.GetComponent<EnemyE00> () != null) {
				if (collider.gameObject.GetComponent<EnemyE00> ().EnemyState.Frozen == true) {
					Instantiate (SnakeDie, GetComponent <Transform> ().position, Quaternion.Euler (0.0f, 0.0f, -Rotate));
					Destroy (gameObject, 0.1f);
					snakeDie = true;
				}
			}
			if (collider.gameObject.GetComponent<EnemyE01> () != null) {
				if (collider.gameObject.GetComponent<EnemyE01> ().EnemyState.Frozen == true) {
					Instantiate (SnakeDie, GetComponent <Transform> ().position, Quaternion.Euler (0.0f, 0.0f, -Rotate));
					Destroy (gameObject, 0.1f);
					snakeDie = true;
				}
			}
			if (collider.gameObject.GetComponent<EnemyE02> () != null) {
				if (collider.gameObject.GetComponent<EnemyE02> ().EnemyState.Frozen == true) {
					Instantiate (SnakeDie, GetComponent <Transform> ().position, Quaternion.Euler (0.0f, 0.0f, -Rotate));
					Destroy (gameObject, 0.1f);
					snakeDie = true;
				}
			}
			if (collider.gameObject.GetComponent<EnemyE04> () != null) {
				if (collider.gameObject.GetComponent<EnemyE04> ().EnemyState.Frozen == true) {
					Instantiate (SnakeDie, GetComponent <Transform> ().position, Quaternion.Euler (0.0f, 0.0f, -Rotate));
					Destroy (gameObject, 0.1f);
					snakeDie = true;
				}
			}
			if (collider.gameObject.GetComponent<EnemyE06> () != null) {
				if (collider.gameObject.GetComponent<EnemyE06> ().EnemyState.Frozen == true) {
					Instantiate (SnakeDie, GetComponent <Transform> ().position, Quaternion.Euler (0.0f, 0.0f, -Rotate));
					Destroy (gameObject, 0.1f);
					snakeDie = true;
				}
			}
			if (collider.gameObject.GetComponent<EnemyE07> () != null) {
				if (collider.gameObject.GetComponent<EnemyE07> ().EnemyState.Frozen == true) {
					Instantiate (SnakeDie, GetComponent <Transform> ().position, Quaternion.Euler (0.0f, 0.0f, -Rotate));
					Destroy (gameObject, 0.1f);
					snakeDie = true;
				}
			}
			if (collider.gameObject.GetComponent<EnemyE07B> () != null) {
				if (collider.gameObject.GetComponent<EnemyE07B> ().EnemyState.Frozen == true) {
					Instantiate (SnakeDie, GetComponent <Transform> ().position, Quaternion.Euler (0.0f, 0.0f, -Rotate));
					Destroy (gameObject, 0.1f);
					snakeDie = true;
				}
			}
			if (collider.gameObject.GetComponent<EnemyE10> () != null) {
				if (collider.gameObject.GetComponent<EnemyE10> ().EnemyState.Frozen == true) {
					Instantiate (SnakeDie, GetComponent <Transform> ().position, Quaternion.Euler (0.0f, 0.0f, -Rotate));
					Destroy (gameObject, 0.1f);
					snakeDie = true;
				}
			}
			if (collider.gameObject.GetComponent<EnemyE11> () != null) {
				if (collider.gameObject.GetComponent<EnemyE11> ().EnemyState.Frozen == true) {
					Instantiate (SnakeDie, GetComponent <Transform> ().position, Quaternion.Euler (0.0f, 0.0f, -Rotate));
					Destroy (gameObject, 0.1f);
					snakeDie = true;
				}
			}
			if (collider.gameObject.GetComponent<EnemyE12> () != null) {
				if (collider.gameObject.GetComponent<EnemyE12> ().EnemyState.Frozen == true) {
					Instantiate (SnakeDie, GetComponent <Transform> ().position, Quaternion.Euler (0.0f, 0.0f, -Rotate));
					Destroy (gameObject, 0.1f);
					snakeDie = true;
				}
			}
			if (collider.gameObject.GetComponent<EnemyE15> () != null) {
				if (collider.gameObject.GetComponent<EnemyE15> ().EnemyState.Frozen == true) {
					Instantiate (SnakeDie, GetComponent <Transform> ().position, Quaternion.Euler (0.0f, 0.0f, -Rotate));
					Destroy (gameObject, 0.1f);
					snakeDie = true;
				}
			}
			if (collider.gameObject.GetComponent<EnemyE16> () != null) {
				if (collider.gameObject.GetComponent<EnemyE16> ().EnemyState.Frozen == true) {
					Instantiate (SnakeDie, GetComponent <Transform> ().position, Quaternion.Euler (0.0f, 0.0f, -Rotate));
					Destroy (gameObject, 0.1f);
					snakeDie = true;
				}
			}
			if (collider.gameObject.GetComponent<EnemyE13> () != null) {
				if (collider.gameObject.GetComponent<EnemyE13> ().EnemyState.Frozen == true) {
					Instantiate (SnakeDie, GetComponent <Transform> ().position, Quaternion.Euler (0.0f, 0.0f, -Rotate));
					Destroy (gameObject, 0.1f);
					snakeDie = true;
				}
			}
			if (collider.gameObject.GetComponent<EnemyE14> () != null) {
				if (collider.gameObject.GetComponent<EnemyE14> ().EnemyState.Frozen == true) {
					Instantiate (SnakeDie, GetComponent <Transform> ().position, Quaternion.Euler (0.0f, 0.0f, -Rotate));
					Destroy (gameObject, 0.1f);
					snakeDie = true;
				}
			}
		}
	}
}
