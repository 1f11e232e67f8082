/*
 * A fire projectile launched once at Start through ControllerEnemy.SetForce and destroyed after
 * two seconds. Touching the player ends it sooner: the FireDie animation plays, and the object is
 * destroyed after a short wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FireEnemyE10 : MonoBehaviour
{
	public ControllerEnemy _controller;
	bool FireBar;
	bool FireDie;
	/// <summary>
	/// FireE10 assigns this right after Instantiate and before Start runs, so Run sees the launch
	/// values.
	/// </summary>
	public Vector2 Speed;
	// Use this for initialization
	void Start () 
	{
		FireBar = true;
		Run();
		Destroy(this.gameObject, 2.0f);
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(!AnimationFireBar())
		{
			AnimationFireDie();
		}
	}
	void Run()
	{
		if (FireDie) 
		{
			return;
		}
		if (FireBar) 
		{
			// Speed.y acts as a height: vertical launch speed is sqrt(Speed.y * |Gravity|), so
			// Speed.y 2 with Gravity -18 gives 6; a negative Speed.y makes Sqrt return NaN.
			_controller.SetForce (new Vector2 (Speed.x, Mathf.Sqrt (Speed.y * Mathf.Abs (_controller.Gravity))));
		} 
	}
	bool AnimationFireBar()
	{
		if (FireBar)
		{
			GetComponentInChildren<tk2dSpriteAnimator>().Play("FireBar");
			return true;
		}
		return false;
	}
	void AnimationFireDie()
	{
		if (FireDie) 
		{
			GetComponentInChildren<tk2dSpriteAnimator>().Play("FireDie");
			StartCoroutine("WaitForDie");
		}
	}
	IEnumerator WaitForDie()
	{
		yield return new WaitForSeconds(0.2f);

		Destroy(this.gameObject);
	}
	void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag == "Player")
        {
			FireDie = true;
			FireBar = false;
        }
    }
}
