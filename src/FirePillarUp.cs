/*
 * Cycles a fire hazard through start, up and end phases about two seconds apart, resizing its
 * trigger box and playing the matching tk2d animation for each; an ice projectile during start or
 * up freezes it into stacked ice cubes for six seconds. The phase flags are set by Update, by the
 * wait coroutines and by the public firePillar methods, and checkIce suspends the phase branches
 * while frozen until DisableIce resumes in the up phase. checkFirePillar selects a half-width
 * pillar with half-size boxes and fewer cubes.
 */
using UnityEngine;
using System.Collections;

public class FirePillarUp : MonoBehaviour {


	public tk2dSpriteAnimator animator;
	public bool startFirePillar;
	public bool startFirePillarUp;
	public bool startFirePillarEnd;

	public bool startCubeIce;
	public bool startCubeIceSmall;

	public bool checkIce;
	public bool checkFirePillar;
	public GameObject CubeIceSmall;
	GameObject CloneIce;
	GameObject CloneIce1 ;
	GameObject CloneIce2;
	GameObject CloneIce3;
	void Start () {
		animator = GetComponent<tk2dSpriteAnimator>();
	}

	void Update(){
		if( startFirePillar && !checkIce ){
			GetComponent<BoxCollider2D>().enabled = true;
			if(checkFirePillar){
				// Offsets are half the size, so the box rises from the origin and ends at x = 0:
				// 0.4 by 0.66 spans x -0.4 to 0 and y 0 to 0.66.
				GetComponent<BoxCollider2D>().size = new Vector2 (0.4f, 0.66f);
				GetComponent<BoxCollider2D>().offset = new Vector2 (-0.2f, 0.33f);
			}else{
				GetComponent<BoxCollider2D>().size = new Vector2 (0.8f, 1.33f);
				GetComponent<BoxCollider2D>().offset = new Vector2 (-0.4f, 0.66f);
			}

			animator.Play("FirePillarStart");
			StartCoroutine("WaitForCheckPillarUp");
		}

		if(startFirePillarUp && !checkIce){
			if(checkFirePillar){
				// Full height for the up phase: the 0.8 by 3.2 box offset to (-0.4, 1.6) covers y
				// 0 to 3.2.
				GetComponent<BoxCollider2D>().size = new Vector2 (0.4f, 1.6f);
				GetComponent<BoxCollider2D>().offset = new Vector2 (-0.2f,0.8f);
			}else{
				GetComponent<BoxCollider2D>().size = new Vector2 (0.8f, 3.2f);
				GetComponent<BoxCollider2D>().offset = new Vector2 (-0.4f,1.6f);
			}

			animator.Play("FirePillarUp");
			StartCoroutine("WaitForCheckPillarEnd");
		}

		if( startFirePillarEnd && !checkIce ){
			// The collider is off for the end phase, so the pillar cannot hit anything until the
			// start branch enables it again.
			GetComponent<BoxCollider2D>().enabled = false;
			animator.Play("FirePillarEnd");
			StartCoroutine("WaitForCheckPillarStart");
		}

		// Setting startFirePillarEnd while checkIce is true keeps the end branch skipped, so the
		// pillar stays hitless until DisableIce clears both flags.
		if( startCubeIce ){
			animator.enabled = false;

			checkIce = true;
			startFirePillarEnd = true;
			startFirePillar = false;
			startFirePillarUp = false;

			Ice();
			Invoke("DisableIce", 6.0f);
			startCubeIce = false;
			// The Default layer is used for the frozen period; DisableIce switches back to Spike.
			gameObject.layer = LayerMask.NameToLayer ("Default");
		}

		if( startCubeIceSmall ){
			animator.enabled = false;

			checkIce = true;
			startFirePillarEnd = true;
			startFirePillar = false;
			startFirePillarUp = false;

			IceSmall();

			Invoke("DisableIce", 6.0f);
			startCubeIceSmall = false;
			gameObject.layer = LayerMask.NameToLayer ("Default");
		}
	}
	/// <summary>
	/// Cubes stack in 0.8 steps starting 0.4 above the base and are shifted left by half the pillar
	/// width: two cubes at +0.4 and +1.2 for the half pillar, four up to +2.8 for the full one.
	/// </summary>
	public void Ice(){
		checkIce = true;
		if(checkFirePillar){
			Vector3 spawnPosition = transform.position;
			CloneIce = Instantiate (CubeIceSmall, spawnPosition, Quaternion.identity);
			Vector3 icePosition = new Vector3(transform.position.x - 0.2f, transform.position.y + 0.4f, transform.position.z);
			CloneIce.transform.position = icePosition;

			CloneIce1 = Instantiate (CubeIceSmall, spawnPosition, Quaternion.identity);
			icePosition = new Vector3(transform.position.x - 0.2f, transform.position.y + 1.2f, transform.position.z);
			CloneIce1.transform.position = icePosition;
		}

		if(!checkFirePillar){
			Vector3 spawnPosition = transform.position;
			CloneIce = Instantiate (CubeIceSmall, spawnPosition, Quaternion.identity);
			Vector3 icePosition = new Vector3(transform.position.x - 0.4f, transform.position.y + 0.4f, transform.position.z);
			CloneIce.transform.position = icePosition;

			CloneIce1 = Instantiate (CubeIceSmall, spawnPosition, Quaternion.identity);
			icePosition = new Vector3(transform.position.x - 0.4f, transform.position.y + 1.2f, transform.position.z);
			CloneIce1.transform.position = icePosition;

			CloneIce2 = Instantiate (CubeIceSmall, spawnPosition, Quaternion.identity);
			icePosition = new Vector3(transform.position.x - 0.4f, transform.position.y + 2.0f, transform.position.z);
			CloneIce2.transform.position = icePosition;

			CloneIce3 = Instantiate (CubeIceSmall, spawnPosition, Quaternion.identity);
			icePosition = new Vector3(transform.position.x - 0.4f, transform.position.y + 2.8f, transform.position.z);
			CloneIce3.transform.position = icePosition;
		}
	}

	/// <summary>
	/// Used when frozen during the start phase, so it places half as many cubes as Ice.
	/// </summary>
	public void IceSmall(){
		checkIce = true;
		if(checkFirePillar){
			Vector3 spawnPosition = transform.position;
			CloneIce = Instantiate (CubeIceSmall, spawnPosition, Quaternion.identity);
			Vector3 icePosition = new Vector3(transform.position.x - 0.2f, transform.position.y + 0.4f, transform.position.z);
			CloneIce.transform.position = icePosition;
		}

		if(!checkFirePillar){
			Vector3 spawnPosition = transform.position;
			CloneIce = Instantiate (CubeIceSmall, spawnPosition, Quaternion.identity);
			Vector3 icePosition = new Vector3(transform.position.x - 0.4f, transform.position.y + 0.4f, transform.position.z);
			CloneIce.transform.position = icePosition;

			CloneIce1 = Instantiate (CubeIceSmall, spawnPosition, Quaternion.identity);
			icePosition = new Vector3(transform.position.x - 0.4f, transform.position.y + 1.2f, transform.position.z);
			CloneIce1.transform.position = icePosition;
		}
	}

	public void firePillarStart(){
		startFirePillarEnd = false;
		startFirePillar = true;
	}

	public void firePillarUp(){
		startFirePillar = false;
		startFirePillarUp = true;
	}

	public void firePillarEnd(){
		startFirePillarUp = false;
		startFirePillarEnd = true;
	}

	/// <summary>
	/// Resumes directly in the up phase rather than at start.
	/// </summary>
	public void DisableIce(){
		checkIce = false;
		startFirePillarEnd = false;
		startFirePillarUp = true;
		animator.enabled = true;
		gameObject.layer = LayerMask.NameToLayer ("Spike");
	}

	/// <summary>
	/// Each waiter pauses 2 s and advances one phase, forming the loop start, up, end, start.
	/// </summary>
	IEnumerator WaitForCheckPillarUp(){
		yield return new WaitForSeconds(2f);
		startFirePillarUp = true;
		startFirePillar = false;
	}
	IEnumerator WaitForCheckPillarEnd(){
		yield return new WaitForSeconds(2f);
		startFirePillarUp = false;
		startFirePillarEnd = true;
	}

	IEnumerator WaitForCheckPillarStart(){
		yield return new WaitForSeconds(2f);
		startFirePillarEnd = false;
		startFirePillar = true;
	}

	void OnTriggerEnter2D(Collider2D collider){
		if (collider.tag == "ProjectileMain") {
			// Only an unfrozen pillar reacts; the phase at impact picks the full freeze (up) or
			// the small one (start).
			if (collider.gameObject.GetComponent<ProjectileB> ().NameProjectile == "Ice" && !checkIce && startFirePillarUp) {
				startCubeIce = true;
			}
			if (collider.gameObject.GetComponent<ProjectileB> ().NameProjectile == "Ice" && !checkIce && startFirePillar) {
				startCubeIceSmall = true;
			}
		}
	}
	/// <summary>
	/// Coming into view restarts the cycle at the start phase.
	/// </summary>
	public void OnBecameVisible(){
		enabled = true;
		GetComponent<tk2dSpriteAnimator>().enabled = true;
		GetComponent<tk2dSprite>().enabled = true;
		startFirePillar = true;
	}
	
	public void OnBecameInvisible(){
		enabled = false;
		GetComponent<tk2dSpriteAnimator>().enabled = false;
		GetComponent<tk2dSprite>().enabled = false;
		startFirePillar = false;
	}




}
