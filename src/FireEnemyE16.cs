/*
 * A projectile that falls freely until it is more than Hight below its spawn point, then has a
 * fixed velocity set every frame. It is destroyed on touching a Brick-tagged collider, or after 3
 * s.
 */
using UnityEngine;

public class FireEnemyE16 : MonoBehaviour {
	private bool FireBar;
	private Vector3 StartPos;
	public float Hight; 
	float direction;
	public float SpeedX;
	public float SpeedY;
	// Use this for initialization
	void Start () 
	{
		StartPos = transform.position;
		Destroy(gameObject, 3);
	}
	
	// Update is called once per frame
	void Update () 
	{
		Run();		
	}
	void Run()
	{
		if (StartPos.y - transform.position.y > Hight)
		{
			GetComponent<Rigidbody2D>().velocity = new Vector2(SpeedX * direction, SpeedY);
		}
	}

	public void OnTriggerEnter2D(Collider2D collider2D)
	{
		if (collider2D.tag == "Brick")
		{
			Destroy(gameObject);
		}
	}
	public void SetDirection(float x)
	{
		// Stores the negated input, so SetDirection(1) gives an x velocity of -SpeedX.
		direction = -x;
	}
}
