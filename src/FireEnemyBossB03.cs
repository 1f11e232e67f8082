/*
 * Moves a projectile at a fixed velocity until it touches something, then bursts and removes
 * itself. Each frame Update casts three short rays (right, left, down) against LayerMask. Run
 * turns a ray hit or an earlier player contact into the dying state, and then the Fire or Die
 * animation plays. Once Die is set, Run returns early and no longer writes the velocity, so the
 * halved rebound velocity chosen at impact is left to the physics engine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FireEnemyBossB03 : MonoBehaviour
{
	private bool Fire;
	bool Die;
	public Vector2 velocity;
	public LayerMask LayerMask = 0;
	RaycastHit2D rayCheckRight;
	RaycastHit2D rayCheckLeft;
	RaycastHit2D rayCheckDown;
	/// <summary>
	/// A hit means a collider within 0.4 units of the object's pivot in that direction.
	/// </summary>
	float RayLength=0.4f;
	bool checkEnemy;

	// Use this for initialization
	void Start () 
	{
		Fire = true;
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
			gameObject.layer = 10;
			GetComponentInChildren<tk2dSpriteAnimator>().Play("Die");
			// This runs on every frame while Die is true, so a new WaitForDie coroutine starts
			// each frame; the first one to finish destroys the object 0.3 s after dying began.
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
		// A side hit or a player contact reverses x and halves both components: velocity (4, 2)
		// becomes (-2, 1).
		if (rayCheckLeft || rayCheckRight || checkEnemy)
		{
			Fire = false;
			Die = true;
			GetComponent<Rigidbody2D>().velocity = new Vector2(-velocity.x / 2, velocity.y / 2);
		}
		// This test comes after the side test, so when both hit in the same frame the down case's
		// velocity wins: (4, 2) becomes (2, -1).
		if (rayCheckDown)
		{
			Fire = false;
			Die = true;
			GetComponent<Rigidbody2D>().velocity = new Vector2(velocity.x / 2, -velocity.y / 2);
		}
		// The two branches above clear Fire, so this only keeps the full velocity while nothing
		// has been hit.
		if (Fire)
		{
			Die = false;
			GetComponent<Rigidbody2D>().velocity = new Vector2(velocity.x, velocity.y);
			
		}
	}
	public void OnTriggerEnter2D(Collider2D collider2D)
	{
		// Only records the contact; Run turns checkEnemy into the dying state on the next Update.
		if (collider2D.tag == "Player")
		{
			Fire = false;
			checkEnemy = true;
		}
	}
}
