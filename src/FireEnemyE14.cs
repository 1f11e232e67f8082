/*
 * Moves a projectile at a fixed velocity until it touches something, then bursts and removes
 * itself. Each frame Update casts four short rays (right, left, down, up) against LayerMask. Run
 * turns a ray hit or an earlier player contact into the dying state, and then the Fire or Die
 * animation plays. Once Die is set, Run returns early, so the halved rebound velocity chosen at
 * impact is no longer written over. The object's layer is set once when it spawns.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FireEnemyE14 : MonoBehaviour 
{
	private bool Fire;
	bool Die;
	public Vector2 velocity;
	public LayerMask LayerMask = 0;
	RaycastHit2D rayCheckRight;
	RaycastHit2D rayCheckLeft;
	RaycastHit2D rayCheckDown;
	RaycastHit2D rayCheckUp;
	/// <summary>
	/// A hit means a collider within 0.4 units of the pivot in that direction.
	/// </summary>
	float RayLength=0.4f;
	bool checkEnemy;

	// Use this for initialization
	void Start () 
	{
		Fire = true;
		gameObject.layer = 12;
	}
	
	// Update is called once per frame
	void Update () 
	{
		CheckRayCast();
		Run();
		if (!AnimationFire())
		{
			AnimationDie();
		}
	}
	public void CheckRayCast()
    {
        Vector2 rayOriginPoint;
        rayOriginPoint = new Vector2(transform.position.x, transform.position.y);

        rayCheckRight = CorgiRayCast(rayOriginPoint, Vector2.right, RayLength, LayerMask, true, Color.yellow);
        rayCheckLeft = CorgiRayCast(rayOriginPoint, Vector2.left, RayLength, LayerMask, true, Color.yellow);
        rayCheckDown = CorgiRayCast(rayOriginPoint, Vector2.down, RayLength, LayerMask, true, Color.red);
        rayCheckUp = CorgiRayCast(rayOriginPoint, Vector2.up, RayLength, LayerMask, true, Color.red);
    }
    public static RaycastHit2D CorgiRayCast(Vector2 rayOriginPoint, Vector2 rayDirection, float rayDistance, LayerMask mask, bool debug, Color color)
    {
        Debug.DrawRay(rayOriginPoint, rayDirection * rayDistance, color);

        return Physics2D.Raycast(rayOriginPoint, rayDirection, rayDistance, mask);
    }
	bool AnimationFire()
	{
		if (Fire)
		{
			GetComponentInChildren<tk2dSpriteAnimator>().Play("Fire");
			return true;
		}
		return false;
	}
	void AnimationDie()
	{
		if (Die)
		{
			GetComponentInChildren<tk2dSpriteAnimator>().Play("Die");
			// This starts a new WaitForDie coroutine on every frame while Die is true; the first
			// to finish destroys the object 0.3 s after dying began.
			StartCoroutine("WaitForDie");
		}
	}
	IEnumerator WaitForDie()
	{
		yield return new WaitForSeconds(0.3f);
		Destroy(gameObject);
	}
	void Run()
	{
		if (Die)
		{
			return;
		}
		// A hit from above counts like a side hit: x is reversed and both components are halved,
		// so (4, 2) becomes (-2, 1).
		if (rayCheckLeft || rayCheckRight || rayCheckUp || checkEnemy)
		{
			Fire = false;
			Die = true;
			GetComponent<Rigidbody2D>().velocity = new Vector2(-velocity.x / 2, velocity.y / 2);
		}
		// This test comes last, so a down hit overrides the side result in the same frame: (4, 2)
		// becomes (2, -1).
		if (rayCheckDown)
		{
			Fire = false;
			Die = true;
			GetComponent<Rigidbody2D>().velocity = new Vector2(velocity.x / 2, -velocity.y / 2);
		}
		if (Fire)
		{
			Die = false;
			GetComponent<Rigidbody2D>().velocity = new Vector2(velocity.x, velocity.y);
			
		}
	}
	public void OnTriggerEnter2D(Collider2D collider2D)
	{
		if (collider2D.tag == "Player")
		{
			Fire = false;
			// Run picks this up on the next Update and switches to the dying state.
			checkEnemy = true;
		}
	}
}
