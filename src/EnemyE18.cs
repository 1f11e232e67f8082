/*
 * Drives an enemy that hangs in place with gravity off, idles for 0.4 s, then dashes sideways
 * rotated 270 degrees. It is destroyed when one of its short rays touches LayerMask. Ice
 * projectiles freeze it for 6 s inside a spawned ice cube. Fire, Kill or BrickUp triggers start
 * the Die1 launch, and a stomp starts Die2 with doubling combo points. Update runs Die, Die2,
 * CheckRayCast and Check in that order, then sets layer and stomp state from Frozen. FixedUpdate
 * handles a throw requested through SetHold.
 */
using UnityEngine;
using System.Collections;

public class EnemyE18 : MonoBehaviour {

	public float Speed = 2;

	/// <summary>
	/// The length of each probe ray, cast from the centre of the transform to the right, the left
	/// and downward.
	/// </summary>
	private float RayLength = 0.5f;

    public LayerMask LayerMask;

	bool idle;
	bool attack;

    public AISimpleWalk aiSimpleWalk;
	public ControllerEnemy _controller;
    public Stompable2 stompable;
	
	bool check = true;
	bool checkIce = false;
	
	public GameObject CubeIce;
	public GameObject ground;
	/// <summary>
	/// Only assigned here, so Die keeps the sign of SpeedDie.x unchanged.
	/// </summary>
	float direction = 1;

	Transform player;
	GameObject cloneIce;

	RaycastHit2D rayCheckRight;
	RaycastHit2D rayCheckLeft;
	RaycastHit2D rayCheckDown;

	/// <summary>
	/// Set once the frozen enemy has been parented. From then on the frozen branch no longer
	/// re-enables ground or forces gravity off.
	/// </summary>
	bool checkParent = false;

	public int PointsToAdd = 50;

	public AudioClip EnemyStomp;

	bool hold = false;
	bool checkHoldDown = false;

	public Vector2 SpeedDie;

	public GameObject textPoint;

	bool checkDie1 = false;
	bool checkDie2 = false;

    public EnemyE18State EnemyState { get; protected set; }

	void Start()
	{
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		
		if( player == null )
		{
			Debug.LogError("Couldn't find an object with tag 'Player'");
			return;
		}
		
		this.player = player.transform;

		EnemyState = new EnemyE18State();
		
		// Starts kinematic with zero gravity, so it floats until a death or a throw calls
		// TurnOnGravity.
		TurnOffGravity();
        EnemyState.Idle = true;
	}
	
	void Update()
	{
		// Death handlers run before Check, so a stomp that Check turns into Die2 is acted on
		// during the next frame.
		Die();
		Die2();
		CheckRayCast();
		Check();
		if (EnemyState.Frozen)
		{
			gameObject.layer = 10;
			stompable.setTeen (false);
			if (!checkParent){
				ground.SetActive (true);
				TurnOffGravity();
			}
			// While frozen and parented, the ground object is switched off and the walk AI's fall
			// avoidance and player-range checks are disabled.
			if ((gameObject.transform.parent) != null) {
				ground.SetActive(false);
				checkParent = true;
				aiSimpleWalk.AvoidFalling = false;
				aiSimpleWalk.CheckRangerPlayer = false;

			}
		}
		else {
			// Dead enemies keep the layer 0 that Die and Die2 assign. Only a living, unfrozen
			// enemy gets stomping and layer 12 back.
			if (!EnemyState.Die1 && !EnemyState.Die2)
			{
				stompable.setTeen (true);
				gameObject.layer = 12;
			}
			ground.SetActive (false);
		}
	}

	void Check()
	{
		// check is cleared on the first stomp, so the stomp sound and the Die2 switch happen once.
		if (stompable.hit && check) {
			check = false;
            EnemyState.Die2 = true;
			if( EnemyStomp != null ) 
			{
				PersistentSingleton<SoundsManager>.Instance.PlaySound(EnemyStomp,transform.position);
			}
		}
		// The return stops a dying enemy from also running the frozen, idle and attack code, and
		// from the ray self-destruct below.
		if (EnemyState.Die1 || EnemyState.Die2)
		{
			transform.rotation = Quaternion.Euler(0,0,0);
            TurnOnGravity();
			GetComponentInChildren<tk2dSpriteAnimator>().Play("Die");
			return;
		}
		if (EnemyState.Frozen)
		{
			transform.rotation = Quaternion.Euler(0,0,0);
			GetComponentInChildren<tk2dSpriteAnimator>().Play("Frozen");
			stompable.setTeen(false);
			EnemyState.Attack = false;
            EnemyState.Idle = false;
            aiSimpleWalk.SetSpeedRun(0);
            GetComponent<Rigidbody2D>().velocity = new Vector3(0,0,0);
		    
			// Ice is invoked with zero delay, which schedules the cube spawn instead of calling it
			// directly.
			if (!checkIce)
			{
				// checkIce makes sure only one ice cube and one thaw timer start per freeze.
				Invoke("Ice", 0);
				checkIce = true;
				StartCoroutine("WaitForFrozen");
			}
		}
		
		// WaitForIdle starts on every Idle frame. The first one, finishing 0.4 s after Idle began,
		// switches to Attack, and the later ones write the same values. Clearing checkIce lets a
		// later freeze spawn a new cube.
		if (EnemyState.Idle) {
			transform.rotation = Quaternion.Euler(0,0,0);
			GetComponentInChildren<tk2dSpriteAnimator> ().Play ("Idle");
			checkIce = false;
            StartCoroutine("WaitForIdle");
		}
        if (EnemyState.Attack)
        {
			transform.rotation = Quaternion.Euler(0,0,270);
            GetComponentInChildren<tk2dSpriteAnimator>().Play("Attack");
            GetComponent<Rigidbody2D>().velocity = new Vector3(Speed, 0f, 0f);
        }
		// RaycastHit2D converts to true when a collider was hit. A LayerMask hit within 0.5 units
		// to the right, left or below destroys a living enemy unless it is frozen.
		if ((rayCheckDown || rayCheckLeft || rayCheckRight) )
		{
			if (!EnemyState.Frozen)
			{
				Destroy(gameObject);
			}
		}
    }

    IEnumerator WaitForIdle()
    {
        yield return new WaitForSeconds(0.4f);
        EnemyState.Idle = false;
        EnemyState.Attack = true;
    }

	/// <summary>
	/// Thaws after 6 s: it unparents, restores the Enemy tag and returns to Idle, which leads to
	/// Attack 0.4 s later. The cube is then removed. Gravity stays as the freeze left it.
	/// </summary>
	IEnumerator WaitForFrozen()
	{
		
		yield return new WaitForSeconds(6);
		gameObject.transform.SetParent (null);
		gameObject.tag = "Enemy";
        EnemyState.Frozen = false;
        EnemyState.Idle = true;
		DestroyObject (cloneIce);
	stompable.setTeen(true);

	}


	/// <summary>
	/// The cube is parented to the enemy so it follows it while frozen or carried.
	/// </summary>
	public void Ice()
	{
		cloneIce = Instantiate(CubeIce,transform.position, Quaternion.identity);
		Vector3 posIce = new Vector3(transform.position.x, transform.position.y, transform.position.z);
		cloneIce.transform.SetParent (transform);
		cloneIce.transform.position = posIce;
	}

	void TurnOffGravity()
	{
		GetComponent<Rigidbody2D>().gravityScale = 0;
		_controller.Gravity = 0;
		GetComponent<Rigidbody2D>().isKinematic = true;
	}

	/// <summary>
	/// Sets both the Rigidbody2D gravity and the ControllerEnemy gravity, and makes the body
	/// dynamic so the death launch or throw can move it.
	/// </summary>
	void TurnOnGravity()
	{
		GetComponent<Rigidbody2D>().gravityScale = 1;
		_controller.Gravity = -150;
		GetComponent<Rigidbody2D>().isKinematic = false;
	}


	/// <summary>
	/// A hold request is used once. Gravity is turned on, and a force of 100 in the player's facing
	/// x plus 300 upward is applied. For example, a player localScale.x of -1 gives (-100, 300).
	/// The enemy is destroyed on the first grounded FixedUpdate after that.
	/// </summary>
	void FixedUpdate()
	{
		Vector2 Force = new Vector2 (100 * player.transform.localScale.x, 300); 

		if (hold) {
			TurnOnGravity ();
			GetComponent<Rigidbody2D> ().AddForce (Force);
			 hold = false;
			checkHoldDown = true;
		}

		if (checkHoldDown && _controller.State.IsGrounded) {
			Destroy (gameObject);
		}
	}

	public void SetHold(bool held)
	{
		hold = held;
	}

	/// <summary>
	/// Runs on every frame while Die1 is set. checkDie1 limits the points and floating text to
	/// once. WaitForDie2 starts again each frame, and the first one destroys the enemy 1 s after
	/// death.
	/// </summary>
	void Die()
	{
		if (EnemyState.Die1)
		{
			gameObject.layer = 0;
			if (!checkDie1) {
				checkDie1 = true;
				PersistentSingleton<GameManager>.Instance.AddPoints(PointsToAdd);
				textPoint.GetComponent<MoveText>().SetText(PointsToAdd);
				
				Instantiate(textPoint, transform.position, Quaternion.identity);
			}
			checkIce = false;
            EnemyState.Idle = false;
			TurnOnGravity();
			float x = SpeedDie.x * direction;
			this.SpeedDie = new Vector2( x ,SpeedDie.y);
            aiSimpleWalk.SetSpeedJump(SpeedDie);
			StartCoroutine("WaitForDie2");
		}
	}

	/// <summary>
	/// Combo scoring: the award is PointDemEnemy*2, and then PointDemEnemy itself doubles. For
	/// example, 100 awards 200 and becomes 200, so the next stomp awards 400.
	/// </summary>
	void Die2()
    {
		if (EnemyState.Die2)
        {
			gameObject.layer = 0;
			if (!checkDie2){
				checkDie2 = true;
				PersistentSingleton<GameManager>.Instance.AddPoints(PersistentSingleton<GameManager>.Instance.PointDemEnemy*2);
				
				textPoint.GetComponent<MoveText>().SetText(PersistentSingleton<GameManager>.Instance.PointDemEnemy*2);
				Vector3 textPos = new Vector3(transform.position.x, transform.position.y+0.8f, transform.position.z);
				Instantiate(textPoint, textPos, Quaternion.identity);
				PersistentSingleton<GameManager>.Instance.demEnemy++;
				PersistentSingleton<GameManager>.Instance.PointDemEnemy = PersistentSingleton<GameManager>.Instance.PointDemEnemy * 2;
			}

			GetComponent<Rigidbody2D>().velocity = new Vector3(0,0);
            aiSimpleWalk.SetSpeedRun(0);
			stompable.setTeen(false);
            TurnOnGravity();
			
            StartCoroutine("WaitForDie2");
		}
	}

	IEnumerator WaitForDie2()
    {
		
		yield return new WaitForSeconds(1);
        Destroy(gameObject);
	}

    /// <summary>
    /// Expects every ProjectileMain collider to carry a ProjectileB. Ice freezes only an unfrozen
    /// enemy, while fire, Kill and BrickUp always set Die1.
    /// </summary>
    public void OnTriggerEnter2D(Collider2D collider2D)
    {
        if (collider2D.tag == "ProjectileMain")
        {
            if (collider2D.gameObject.GetComponent<ProjectileB>().NameProjectile == "Fire")
            {
                EnemyState.Die1 = true;
            }
            if (collider2D.gameObject.GetComponent<ProjectileB>().NameProjectile == "Ice" && !EnemyState.Frozen)
            {
                EnemyState.Frozen = true;
            }
        }
		if ((collider2D.tag == "Kill") || (collider2D.tag == "BrickUp") )
		{
            EnemyState.Die1 = true;
		}
    }

    public void CheckRayCast()
    {
        Vector2 origin = new Vector2(transform.position.x, transform.position.y);
        rayCheckRight = CorgiRayCast(origin, Vector2.right, RayLength, LayerMask, true, Color.yellow);
        rayCheckLeft = CorgiRayCast(origin, Vector2.left, RayLength, LayerMask, true, Color.yellow);
        rayCheckDown = CorgiRayCast(origin, Vector2.down, RayLength, LayerMask, true, Color.red);
    }

    /// <summary>
    /// Draws the ray in the Scene view and returns the first hit against mask within rayDistance.
    /// </summary>
    public static RaycastHit2D CorgiRayCast(Vector2 rayOriginPoint, Vector2 rayDirection, float rayDistance, LayerMask mask, bool debug, Color color)
    {
        Debug.DrawRay(rayOriginPoint, rayDirection * rayDistance, color);
        return (Physics2D.Raycast(rayOriginPoint, rayDirection, rayDistance, mask));
    }
}
