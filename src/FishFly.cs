/*
 * Sends a fish on one DOTween jump arc from its spawn point to DistanceJumpX sideways and 5 units
 * lower, destroying it once it drops 4.5 below its start. Triggers only set flags that Update acts
 * on: fire projectiles, kill tags and certain enemies that are running fast, spinning or frozen
 * set startDie, while an ice projectile sets FishFrozen. Freezing pauses the tween, makes the body
 * kinematic, attaches an ice cube and disables the collider; WaitForFrozen restores physics and
 * idle after six seconds. Because startJump stays true, a paused arc is never resumed or replaced,
 * so after thawing or dying the fish moves by physics alone.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class FishFly : MonoBehaviour {
	private Sequence myAnim;
	float StartPositionY;
	GameObject CloneIce;
	public GameObject CubeIce;

	public float DistanceJumpX;
	public float distanceCubeIce;
	private Vector2 endValue;
	public float JumpPower;
	
	public float TimeDuration;
	
	public bool FishFrozen;
	public bool startJump;
	public bool startDie;
	public bool FishCubeIce;
	public bool Die;
	public bool checkEnemyE00;
	tk2dSpriteAnimator animator;

	void Start () {
		animator = GetComponent<tk2dSpriteAnimator> ();
		StartPositionY = transform.position.y;
		endValue = new Vector2 (transform.position.x + DistanceJumpX, transform.position.y -5f);
	}

	void Update () {
		// The cutoff sits 0.5 above the arc's end, so a fish starting at y = 2 is removed at y <=
		// -2.5, before reaching -3.
		if (transform.position.y <= StartPositionY - 4.5f) {
			Destroy (gameObject);
		}
		if (myAnim == null || !myAnim.IsPlaying ()) {
			if(!startJump){
				startJump = true;

				// Plays once after a 0.05 s delay and is killed when finished.
				myAnim = transform.DOJump (endValue, JumpPower, 1, TimeDuration, false).SetLoops(1,LoopType.Incremental).SetDelay(0.05f).SetAutoKill(true).Play();
			}
		}
		// A positive DistanceJumpX flips the sprite horizontally to face its travel direction.
		if(DistanceJumpX >= 0){
			transform.localScale = new Vector3(-1,1,1);
		}else{
			transform.localScale = new Vector3(1,1,1);
		}
		// FishCubeIce blocks a second freeze until WaitForFrozen clears it.
		if(FishFrozen && !FishCubeIce){
			GetComponent<Rigidbody2D>().isKinematic = true;

			animator.Play("Frozen");
			myAnim.Pause();
			FishCubeIce = true;
			FishFrozen = false;
			Ice();
			StartCoroutine("WaitForFrozen");
			GetComponent<BoxCollider2D>().enabled = false;
		}
		// The body turns non-kinematic so the dead fish falls under physics until the height
		// cutoff destroys it.
		if(startDie && !FishFrozen){
			animator.Play("Die");
			myAnim.Pause();

			GetComponent<Rigidbody2D>().isKinematic = false;

			GetComponent<BoxCollider2D>().enabled = false;
			startDie = false;
			Die = true;
		}
	}

	void OnTriggerEnter2D(Collider2D collider){
		if (collider.tag == "KillAll") {
			startDie = true;
		}
		if (collider.tag == "ProjectileMain") {
			if (collider.gameObject.GetComponent<ProjectileB> ().NameProjectile == "Fire") {
				startDie = true;
			}
			if (collider.gameObject.GetComponent<ProjectileB> ().NameProjectile == "Ice" && !FishCubeIce) {
				FishFrozen = true;
			}
		}
		if (collider.tag == "Kill") {
			startDie = true;
		}
		
		if (collider.tag == "Enemy") {
			// checkEnemyE00 lets a fast-running E00 set startDie only once per fish.
			if(collider.gameObject.GetComponent<EnemyE00>() != null && !checkEnemyE00 && collider.gameObject.GetComponent<EnemyE00>().EnemyState.RunFast){
				checkEnemyE00 = true;
				startDie = true;
			}
			if(collider.gameObject.GetComponent<Enemy1>() != null && collider.gameObject.GetComponent<Enemy1>().EnemyState.RunFast){
				startDie = true;
			}
			if(collider.gameObject.GetComponent<Enemy1>() != null && collider.gameObject.GetComponent<Enemy1>().EnemyState.Spin){
				startDie = true;
			}
			if(collider.gameObject.GetComponent<EnemyE01>() != null && collider.gameObject.GetComponent<EnemyE01>().EnemyState.Spin){
				startDie = true;
			}
			if(collider.gameObject.GetComponent<EnemyE16>() != null && collider.gameObject.GetComponent<EnemyE16>().EnemyState.Spin){
				startDie = true;
			}
			if(collider.gameObject.GetComponent<Enemy1>() != null && collider.gameObject.GetComponent<Enemy1>().EnemyState.Frozen){
				startDie = true;
			}
			if(collider.gameObject.GetComponent<EnemyE00>() != null && collider.gameObject.GetComponent<EnemyE00>().EnemyState.Frozen){
				startDie = true;
			}
			if(collider.gameObject.GetComponent<EnemyE01>() != null && collider.gameObject.GetComponent<EnemyE01>().EnemyState.Frozen){
				startDie = true;
			}
			if(collider.gameObject.GetComponent<EnemyE02>() != null && collider.gameObject.GetComponent<EnemyE02>().EnemyState.Frozen){
				startDie = true;
			}
			if(collider.gameObject.GetComponent<EnemyE04>() != null && collider.gameObject.GetComponent<EnemyE04>().EnemyState.Frozen){
				startDie = true;
			}
			if(collider.gameObject.GetComponent<EnemyE06>() != null && collider.gameObject.GetComponent<EnemyE06>().EnemyState.Frozen){
				startDie = true;
			}
			if(collider.gameObject.GetComponent<EnemyE07>() != null && collider.gameObject.GetComponent<EnemyE07>().EnemyState.Frozen){
				startDie = true;
			}
			if(collider.gameObject.GetComponent<EnemyE07B>() != null && collider.gameObject.GetComponent<EnemyE07B>().EnemyState.Frozen){
				startDie = true;
			}
			if(collider.gameObject.GetComponent<EnemyE10>() != null && collider.gameObject.GetComponent<EnemyE10>().EnemyState.Frozen){
				startDie = true;
			}
			if(collider.gameObject.GetComponent<EnemyE11>() != null && collider.gameObject.GetComponent<EnemyE11>().EnemyState.Frozen){
				startDie = true;
			}
			if(collider.gameObject.GetComponent<EnemyE12>() != null && collider.gameObject.GetComponent<EnemyE12>().EnemyState.Frozen){
				startDie = true;
			}
			if(collider.gameObject.GetComponent<EnemyE15>() != null && collider.gameObject.GetComponent<EnemyE15>().EnemyState.Frozen){
				startDie = true;
			}
			if(collider.gameObject.GetComponent<EnemyE16>() != null && collider.gameObject.GetComponent<EnemyE16>().EnemyState.Frozen){
				startDie = true;
			}
			if(collider.gameObject.GetComponent<EnemyE13>() != null && collider.gameObject.GetComponent<EnemyE13>().EnemyState.Frozen){
				startDie = true;
			}
			if(collider.gameObject.GetComponent<EnemyE14>() != null && collider.gameObject.GetComponent<EnemyE14>().EnemyState.Frozen){
				startDie = true;
			}
		}

	}

	public void Ice(){
		// The cube is rotated 90 degrees about z, parented so it follows the fish, raised by
		// distanceCubeIce and destroyed after 6 s, the same time WaitForFrozen waits.
		CloneIce = Instantiate (CubeIce, transform.position, Quaternion.Euler (0f, 0.0f, 90.0f));
		Vector3 icePosition = new Vector3(transform.position.x, transform.position.y + distanceCubeIce, transform.position.z);
		CloneIce.transform.SetParent(transform);
		CloneIce.transform.position = icePosition;

		Destroy (CloneIce, 6f);
	}
	public void ReturnIdle(){
		animator.Play("Idle");
		GetComponent<BoxCollider2D>().enabled = true;
	}

	/// <summary>
	/// Ends the freeze: re-enables physics and, through ReturnIdle, the collider and idle
	/// animation.
	/// </summary>
	IEnumerator WaitForFrozen(){
		yield return new WaitForSeconds(6f);
		FishCubeIce = false;
		GetComponent<Rigidbody2D>().isKinematic = false;
		ReturnIdle();
	}
}
