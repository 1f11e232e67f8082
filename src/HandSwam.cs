/*
 * Plays Hand1 for one second, then switches to Hand2. In Hand2 it spawns one Swam object at its
 * own position. The first time the player comes within ranger units horizontally, it spawns one
 * Hand object 3 s later, offset up and to the right. It destroys itself after 10 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HandSwam : MonoBehaviour {
	bool hand1;
	bool hand2;
	public GameObject Swam, Hand;
	bool checkSwam;
	Transform player;
	public float ranger;
	bool checkHand;
	// Use this for initialization
	void Start () 
	{
		GameObject playerObject = GameObject.FindGameObjectWithTag("Player");
        if (playerObject == null)
        {
            Debug.LogError("Couldn't find an object with tag 'Player'");
            return;
        }
        player = playerObject.transform;
		hand1 = true;
		Destroy(gameObject, 10);
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (hand1)
		{
			GetComponentInChildren<tk2dSpriteAnimator>().Play("Hand1");
			// This starts a coroutine on every frame of the first second. The first one to finish
			// switches to Hand2, and the later ones repeat the same assignments.
			StartCoroutine("WaitForHand1");
		}
		if (hand2)
		{
			GetComponentInChildren<tk2dSpriteAnimator>().Play("Hand2");
			if (!checkSwam)
			{
				checkSwam = true;
				Invoke("Fire", 0);
			}
			if ((Mathf.Abs(transform.position.x - player.position.x) < ranger) && !checkHand)
			{
				checkHand = true;
				Invoke("HandBig", 3f);
			}
		}
	}
	public void HandBig()
	{
		Vector2 pos;
		pos = new Vector2 (transform.position.x + 1.07f, transform.position.y + 5.1f);
		Instantiate(Hand, pos, Quaternion.identity);
	}
	public void Fire()
	{
		Vector2 pos;
		pos = new Vector2 (transform.position.x, transform.position.y);
		Instantiate(Swam, pos, Quaternion.identity);
	}
	IEnumerator WaitForHand1()
	{
		yield return new WaitForSeconds(1.0f);
		hand1 = false;
		hand2 = true;
	}
}
