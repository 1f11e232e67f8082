/*
 * Drives an enemy that rises from its base height by Length, pauses, sinks back, pauses again and
 * repeats. It shoots Fire projectiles at the player when in horizontal range, can be frozen inside
 * an ice cube, and is destroyed on certain contacts. Start records the base height and speed and
 * finds the Player-tagged object, and Update reads the player's position each frame to set
 * movement, hiding, facing, layer and shooting. Turns at each end are latched by StartUp and
 * StartDown and timed through Invoke of VelocityUp and VelocityDown plus the WaitForSleep
 * coroutine, while the check flag and WaitForCheck space shots at least 5 seconds apart. An Ice
 * hit sets startCubeIce, which Update turns into a freeze that WaitForFrozen ends after 8 seconds.
 */
using System;
using System.Collections;
using UnityEngine;

public class SnakeFire : MonoBehaviour
{
	/// <summary>
	/// Firing gate: cleared when a shot is queued so the remaining aim branches in this and later
	/// frames skip, and set back by WaitForCheck 5 seconds later.
	/// </summary>
	private bool check = true;

	/// <summary>
	/// Overwritten in Start by the Player-tagged object, so an inspector value is not kept; Update
	/// reads its position for hiding, facing and aiming.
	/// </summary>
	public Transform MainCharactor;

	private tk2dSpriteAnimator animator;

	/// <summary>
	/// Base height recorded in Start; the heights used for turning, hiding and firing are all
	/// measured from it.
	/// </summary>
	private float positionSnakeStart;

	public GameObject Fire;

	/// <summary>
	/// speedFireX and speedFireY are magnitudes; each snakeFire method picks the signs.
	/// </summary>
	public float speedFireX;

	public float speedFireY;

	private GameObject cloneIce;

	public GameObject CubeIce;

	/// <summary>
	/// True while frozen: puts the snake on the Default layer, blocks facing flips and firing, and
	/// keeps the Scale logic and OnBecameVisible from setting startSnake.
	/// </summary>
	public bool checkIce;

	/// <summary>
	/// Set by an Ice projectile hit; Update turns it into one freeze, and WaitForFrozen clears it.
	/// </summary>
	public bool startCubeIce;

	/// <summary>
	/// Set on death so Update stops replaying the frozen clip during the 0.1-second delay before
	/// destruction.
	/// </summary>
	public bool snakeDie;

	/// <summary>
	/// While true, Update pushes VelocityY into the Rigidbody2D and enables the BoxCollider2D;
	/// while false the collider is off.
	/// </summary>
	public bool startSnake;

	public float VelocityY;

	/// <summary>
	/// Copy of the starting VelocityY; VelocityUp and VelocityDown set plus or minus this value,
	/// and since Up is VelocityY &gt;= 0, a positive start means rising first.
	/// </summary>
	public float startVelocity;

	public bool Up;

	/// <summary>
	/// Pause flag set at each turn and cleared by WaitForSleep after 1 second; while set, Update
	/// does not reassert the speed.
	/// </summary>
	public bool Sleep;

	/// <summary>
	/// StartUp and StartDown record which turn was last taken, so each end of travel queues its
	/// Invoke and coroutine once.
	/// </summary>
	public bool StartUp;

	public bool StartDown;

	/// <summary>
	/// Vertical localScale; the value 1 switches on the hide-while-the-player-is-near logic in
	/// Update.
	/// </summary>
	public float Scale;

	/// <summary>
	/// True when the player is within 1 unit horizontally.
	/// </summary>
	public bool checkPlayer;

	public GameObject SnakeDie;

	/// <summary>
	/// Height above the base at which rising stops.
	/// </summary>
	public float Length;

	/// <summary>
	/// Chooses the firing mode: true shoots only when raised at least 1.5 units, false only when
	/// within 0.1 of the base.
	/// </summary>
	public bool checkSide;

	/// <summary>
	/// Horizontal range on either side of the snake within which it shoots.
	/// </summary>
	public float distance;

	/// <summary>
	/// Vertical offset of the ice cube above the snake.
	/// </summary>
	public float distanceCubeIce;

	/// <summary>
	/// Latch so the fast-running EnemyE00 branch in OnTriggerEnter2D runs at most once.
	/// </summary>
	public bool checkEnemyE00;

	private DG.Tweening.Tweener myAnim;

	private void Start()
	{
		base.GetComponent<Transform>().localScale = new Vector3(1f, this.Scale, 1f);
		// Captures the inspector speed before any turn rewrites VelocityY.
		this.startVelocity = this.VelocityY;
		this.positionSnakeStart = base.transform.position.y;
		this.animator = base.GetComponent<tk2dSpriteAnimator>();
		// FindGameObjectWithTag returns null when no object has the Player tag, and the next line
		// would then throw.
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		this.MainCharactor = player.transform;
	}

	private void Update()
	{
		Vector3 position = base.GetComponent<Transform>().position;
		if (Mathf.Abs(position.x - this.MainCharactor.transform.position.x) <= 1f)
		{
			this.checkPlayer = true;
		}
		else
		{
			this.checkPlayer = false;
		}
		// Direction is re-derived from the speed each frame, so an Up value set at a turn below
		// lasts only for the rest of that frame.
		if (this.VelocityY >= 0f)
		{
			this.Up = true;
		}
		else
		{
			this.Up = false;
		}
		if (this.startSnake)
		{
			// Velocity is rewritten from VelocityY every frame, so changing VelocityY is how the
			// turns move the body.
			base.GetComponent<Rigidbody2D>().velocity = new Vector2(0f, this.VelocityY);
			base.GetComponent<BoxCollider2D>().enabled = true;
		}
		else
		{
			base.GetComponent<BoxCollider2D>().enabled = false;
		}
		if (this.Up)
		{
			position = base.GetComponent<Transform>().position;
			// Example: base y 0, Length 3, startVelocity 2: the snake rises for about 1.5 s, stops
			// at y >= 3, waits 2 s for VelocityDown, then sinks at 2 units per second.
			if (position.y - this.positionSnakeStart >= this.Length)
			{
				// Up follows VelocityY, so this is met again each frame until VelocityDown: each
				// frame stops the body, but only the first turns the snake and queues the turn.
				base.GetComponent<Rigidbody2D>().Sleep();
				if (!this.StartDown)
				{
					this.Sleep = true;
					this.StartDown = true;
					this.StartUp = false;
					this.Up = false;
					// VelocityDown flips the speed after 2 s while WaitForSleep clears Sleep after
					// 1 s; the body stays stopped until the flip because Up is true again each
					// frame.
					base.Invoke("VelocityDown", 2f);
					base.StartCoroutine("WaitForSleep");
				}
			}
		}
		// Bottom turn, mirroring the top: met once the snake is at or below its base while not
		// rising; the Sleep call repeats each frame until VelocityUp, but the StartUp latch queues
		// the turn once.
		if (!this.Up && this.positionSnakeStart - base.GetComponent<Transform>().position.y >= 0f)
		{
			base.GetComponent<Rigidbody2D>().Sleep();
			if (!this.StartUp)
			{
				this.Sleep = true;
				this.StartUp = true;
				this.StartDown = false;
				this.Up = true;
				base.Invoke("VelocityUp", 2f);
				base.StartCoroutine("WaitForSleep");
			}
		}
		if (this.checkIce)
		{
			base.gameObject.layer = LayerMask.NameToLayer("Default");
		}
		else
		{
			base.gameObject.layer = LayerMask.NameToLayer("Enemy");
		}
		// With Scale 1 the snake stays down while the player is within 1 unit horizontally and the
		// snake is within 0.01 of its base; example: snake x 5, player x 5.8 keeps startSnake
		// false and the collider off. Otherwise movement is switched back on each frame.
		if (this.Scale == 1f && !this.checkIce)
		{
			position = base.GetComponent<Transform>().position;
			if (this.checkPlayer && position.y - this.positionSnakeStart <= 0.01f)
			{
				this.startSnake = false;
			}
			else
			{
				this.startSnake = true;
			}
		}
		// Once the pause has ended, these two checks hold VelocityY at full startVelocity in the
		// direction of the current leg; StartUp and StartDown limit each check to its matching
		// leg.
		if (this.Up)
		{
			position = base.GetComponent<Transform>().position;
			if (position.y - this.positionSnakeStart < this.Length && !this.Sleep && this.StartUp)
			{
				this.VelocityY = this.startVelocity;
			}
		}
		if (!this.Up && this.positionSnakeStart - base.GetComponent<Transform>().position.y < this.Length && !this.Sleep && this.StartDown)
		{
			this.VelocityY = -this.startVelocity;
		}
		// A pending Ice hit freezes the snake once: body stopped, movement off (the collider goes
		// off next frame), cube spawned, and an 8-second thaw started; setting checkIce keeps this
		// from repeating while frozen.
		if (this.startCubeIce && !this.checkIce)
		{
			base.GetComponent<Rigidbody2D>().Sleep();
			this.startSnake = false;
			this.Ice();
			this.checkIce = true;
			base.StartCoroutine("WaitForFrozen");
		}
		// Replayed every frame while frozen; snakeDie stops it once the snake is dying.
		if (this.checkIce && !this.snakeDie)
		{
			this.animator.Play("SnakeFrozen");
		}
		// Faces the player: x scale -1 when the snake is at or left of the player, 1 otherwise,
		// and 1 while frozen.
		position = base.transform.position;
		if (position.x <= this.MainCharactor.transform.position.x && !this.checkIce)
		{
			base.transform.localScale = new Vector3(-1f, this.Scale, 1f);
		}
		else
		{
			base.transform.localScale = new Vector3(1f, this.Scale, 1f);
		}
		// Four aim cases in fixed order, and the first match clears check so the rest skip. An
		// offset of 0 to distance shoots left, -distance to 0 shoots right; a snake at or above
		// the player shoots down (Low), at or below shoots up (High). Example: distance 5, snake
		// (3, 4), player (1, 2): offset 2 picks left, the higher snake picks Low.
		if (this.checkSide)
		{
			position = base.transform.position;
			if (position.x - this.MainCharactor.transform.position.x >= 0f)
			{
				position = base.transform.position;
				if (position.x - this.MainCharactor.transform.position.x <= this.distance)
				{
					position = base.transform.position;
					if (position.y >= this.MainCharactor.transform.position.y && this.check && !this.checkIce)
					{
						position = base.transform.position;
						// Raised mode: shoots only when at least 1.5 units above the base.
						if (position.y - this.positionSnakeStart >= 1.5f)
						{
							this.animator.Play("SnakeLeftLow");
							// The shot is delayed 0.5 s, so it spawns where the snake is at that
							// moment, not where it was when aimed.
							base.Invoke("snakeFireLeftLow", 0.5f);
							this.check = false;
							base.StartCoroutine("WaitForCheck");
						}
					}
				}
			}
			position = base.transform.position;
			if (position.x - this.MainCharactor.transform.position.x >= 0f)
			{
				position = base.transform.position;
				if (position.x - this.MainCharactor.transform.position.x <= this.distance)
				{
					position = base.transform.position;
					if (position.y <= this.MainCharactor.transform.position.y && this.check && !this.checkIce)
					{
						position = base.transform.position;
						if (position.y - this.positionSnakeStart >= 1.5f)
						{
							this.animator.Play("SnakeLeftHigh");
							base.Invoke("snakeFireLeftHigh", 0.5f);
							this.check = false;
							base.StartCoroutine("WaitForCheck");
						}
					}
				}
			}
			// Right-side shots reuse the Left clips; this side needs the snake at or left of the
			// player, where the x scale of -1 set above mirrors the sprite.
			position = base.transform.position;
			if (position.x - this.MainCharactor.transform.position.x <= 0f)
			{
				position = base.transform.position;
				if (position.x - this.MainCharactor.transform.position.x >= -this.distance)
				{
					position = base.transform.position;
					if (position.y >= this.MainCharactor.transform.position.y && this.check && !this.checkIce)
					{
						position = base.transform.position;
						if (position.y - this.positionSnakeStart >= 1.5f)
						{
							this.animator.Play("SnakeLeftLow");
							base.Invoke("snakeFireRightLow", 0.5f);
							this.check = false;
							base.StartCoroutine("WaitForCheck");
						}
					}
				}
			}
			position = base.transform.position;
			if (position.x - this.MainCharactor.transform.position.x <= 0f)
			{
				position = base.transform.position;
				if (position.x - this.MainCharactor.transform.position.x >= -this.distance)
				{
					position = base.transform.position;
					if (position.y <= this.MainCharactor.transform.position.y && this.check && !this.checkIce)
					{
						position = base.transform.position;
						if (position.y - this.positionSnakeStart >= 1.5f)
						{
							this.animator.Play("SnakeLeftHigh");
							base.Invoke("snakeFireRightHigh", 0.5f);
							this.check = false;
							base.StartCoroutine("WaitForCheck");
						}
					}
				}
			}
		}
		// Base mode: the same four cases, but only while the snake is within 0.1 of its base, such
		// as while pausing at the bottom.
		if (!this.checkSide)
		{
			position = base.transform.position;
			if (position.x - this.MainCharactor.transform.position.x >= 0f)
			{
				position = base.transform.position;
				if (position.x - this.MainCharactor.transform.position.x <= this.distance)
				{
					position = base.transform.position;
					if (position.y >= this.MainCharactor.transform.position.y && this.check && !this.checkIce)
					{
						position = base.transform.position;
						if (position.y - this.positionSnakeStart <= 0.1f)
						{
							this.animator.Play("SnakeLeftLow");
							base.Invoke("snakeFireLeftLow", 0.5f);
							this.check = false;
							base.StartCoroutine("WaitForCheck");
						}
					}
				}
			}
			position = base.transform.position;
			if (position.x - this.MainCharactor.transform.position.x >= 0f)
			{
				position = base.transform.position;
				if (position.x - this.MainCharactor.transform.position.x <= this.distance)
				{
					position = base.transform.position;
					if (position.y <= this.MainCharactor.transform.position.y && this.check && !this.checkIce)
					{
						position = base.transform.position;
						if (position.y - this.positionSnakeStart <= 0.1f)
						{
							this.animator.Play("SnakeLeftHigh");
							base.Invoke("snakeFireLeftHigh", 0.5f);
							this.check = false;
							base.StartCoroutine("WaitForCheck");
						}
					}
				}
			}
			position = base.transform.position;
			if (position.x - this.MainCharactor.transform.position.x <= 0f)
			{
				position = base.transform.position;
				if (position.x - this.MainCharactor.transform.position.x >= -this.distance)
				{
					position = base.transform.position;
					if (position.y >= this.MainCharactor.transform.position.y && this.check && !this.checkIce)
					{
						position = base.transform.position;
						if (position.y - this.positionSnakeStart <= 0.1f)
						{
							this.animator.Play("SnakeLeftLow");
							base.Invoke("snakeFireRightLow", 0.5f);
							this.check = false;
							base.StartCoroutine("WaitForCheck");
						}
					}
				}
			}
			position = base.transform.position;
			if (position.x - this.MainCharactor.transform.position.x <= 0f)
			{
				position = base.transform.position;
				if (position.x - this.MainCharactor.transform.position.x >= -this.distance)
				{
					position = base.transform.position;
					// Same test as the other cases, with the height check folded into one
					// condition.
					if (position.y <= this.MainCharactor.transform.position.y && this.check && !this.checkIce && base.transform.position.y - this.positionSnakeStart <= 0.1f)
					{
						this.animator.Play("SnakeLeftHigh");
						base.Invoke("snakeFireRightHigh", 0.5f);
						this.check = false;
						base.StartCoroutine("WaitForCheck");
					}
				}
			}
		}
	}

	/// <summary>
	/// Spawns a copy of Fire at the snake's x and y with z 0 and sends it left and down; the other
	/// three methods differ only in the velocity signs. The Fire prefab needs a Rigidbody2D.
	/// </summary>
	private void snakeFireLeftLow()
	{
		GameObject fire = UnityEngine.Object.Instantiate<GameObject>(this.Fire);
		fire.transform.position = new Vector3(base.GetComponent<Transform>().position.x, base.GetComponent<Transform>().position.y, 0f);
		fire.GetComponent<Rigidbody2D>().velocity = new Vector2(-this.speedFireX, -this.speedFireY);
	}

	private void snakeFireLeftHigh()
	{
		GameObject fire = UnityEngine.Object.Instantiate<GameObject>(this.Fire);
		fire.transform.position = new Vector3(base.GetComponent<Transform>().position.x, base.GetComponent<Transform>().position.y, 0f);
		fire.GetComponent<Rigidbody2D>().velocity = new Vector2(-this.speedFireX, this.speedFireY);
	}

	private void snakeFireRightLow()
	{
		GameObject fire = UnityEngine.Object.Instantiate<GameObject>(this.Fire);
		fire.transform.position = new Vector3(base.GetComponent<Transform>().position.x, base.GetComponent<Transform>().position.y, 0f);
		fire.GetComponent<Rigidbody2D>().velocity = new Vector2(this.speedFireX, -this.speedFireY);
	}

	private void snakeFireRightHigh()
	{
		GameObject fire = UnityEngine.Object.Instantiate<GameObject>(this.Fire);
		fire.transform.position = new Vector3(base.GetComponent<Transform>().position.x, base.GetComponent<Transform>().position.y, 0f);
		fire.GetComponent<Rigidbody2D>().velocity = new Vector2(this.speedFireX, this.speedFireY);
	}

	/// <summary>
	/// Reopens firing 5 s after a shot is queued, so shots are at least 5 s apart.
	/// </summary>
	private IEnumerator WaitForCheck()
	{
		yield return new WaitForSeconds(5f);
		this.check = true;
		yield break;
	}

	/// <summary>
	/// Spawns the ice cube, parents it to the snake so it moves and is destroyed with it, then
	/// lifts it distanceCubeIce above the snake in world space.
	/// </summary>
	public void Ice()
	{
		this.cloneIce = UnityEngine.Object.Instantiate<GameObject>(this.CubeIce, base.transform.position, Quaternion.identity);
		Vector3 icePosition = new Vector3(base.transform.position.x, base.transform.position.y + this.distanceCubeIce, base.transform.position.z);
		this.cloneIce.transform.SetParent(base.transform);
		this.cloneIce.transform.position = icePosition;
	}

	/// <summary>
	/// Thaw after 8 s: removes the cube, clears the frozen flags and restarts movement.
	/// </summary>
	private IEnumerator WaitForFrozen()
	{
		yield return new WaitForSeconds(8f);
		UnityEngine.Object.DestroyObject(this.cloneIce);
		this.checkIce = false;
		this.startSnake = true;
		this.startCubeIce = false;
		yield break;
	}

	/// <summary>
	/// Ends the turn pause 1 s after it starts, before the 2 s Invoke flips the speed.
	/// </summary>
	private IEnumerator WaitForSleep()
	{
		yield return new WaitForSeconds(1f);
		this.Sleep = false;
		yield break;
	}

	/// <summary>
	/// Invoked 2 s after the top turn to start the descent.
	/// </summary>
	public void VelocityDown()
	{
		this.VelocityY = -this.startVelocity;
	}

	/// <summary>
	/// Invoked 2 s after the bottom turn to start the rise.
	/// </summary>
	public void VelocityUp()
	{
		this.VelocityY = this.startVelocity;
	}

	/// <summary>
	/// Unity calls this when a renderer on the object becomes visible: it re-enables Update,
	/// animation and sprite, and restarts movement unless the snake is frozen, leaving the restart
	/// to WaitForFrozen in that case.
	/// </summary>
	public void OnBecameVisible()
	{
		base.enabled = true;
		base.GetComponent<tk2dSpriteAnimator>().enabled = true;
		base.GetComponent<tk2dSprite>().enabled = true;
		if (!this.checkIce)
		{
			this.startSnake = true;
		}
	}

	/// <summary>
	/// Disabling the component stops Update, so the snake holds still off-screen with its body
	/// asleep; startSnake is left alone while frozen.
	/// </summary>
	public void OnBecameInvisible()
	{
		base.enabled = false;
		base.GetComponent<tk2dSpriteAnimator>().enabled = false;
		base.GetComponent<tk2dSprite>().enabled = false;
		base.GetComponent<Rigidbody2D>().Sleep();
		if (!this.checkIce)
		{
			this.startSnake = false;
		}
	}

	/// <summary>
	/// Each death branch does the same three things: spawn the SnakeDie effect at the snake,
	/// destroy the object after 0.1 s, and set snakeDie.
	/// </summary>
	private void OnTriggerEnter2D(Collider2D collider)
	{
		if (collider.tag == "KillAll")
		{
			UnityEngine.Object.Instantiate<GameObject>(this.SnakeDie, base.GetComponent<Transform>().position, Quaternion.identity);
			UnityEngine.Object.Destroy(base.gameObject, 0.1f);
			this.snakeDie = true;
		}
		if (collider.tag == "ProjectileMain")
		{
			// Reads the projectile's NameProjectile: Fire kills, while Ice only sets startCubeIce,
			// which the next Update turns into a freeze.
			if (collider.gameObject.GetComponent<ProjectileB>().NameProjectile == "Fire")
			{
				UnityEngine.Object.Instantiate<GameObject>(this.SnakeDie, base.GetComponent<Transform>().position, Quaternion.identity);
				UnityEngine.Object.Destroy(base.gameObject, 0.1f);
				this.snakeDie = true;
			}
			if (collider.gameObject.GetComponent<ProjectileB>().NameProjectile == "Ice")
			{
				this.startCubeIce = true;
			}
		}
		if (collider.tag == "Kill")
		{
			UnityEngine.Object.Instantiate<GameObject>(this.SnakeDie, base.GetComponent<Transform>().position, Quaternion.identity);
			UnityEngine.Object.Destroy(base.gameObject, 0.1f);
			this.snakeDie = true;
		}
		// Contact with another enemy kills the snake when that enemy is running fast, spinning,
		// held while asleep, or frozen, depending on which enemy component it carries.
		if (collider.tag == "Enemy")
		{
			// Only this branch is latched by checkEnemyE00.
			if (collider.gameObject.GetComponent<EnemyE00>() != null && !this.checkEnemyE00 && collider.gameObject.GetComponent<EnemyE00>().EnemyState.RunFast)
			{
				this.checkEnemyE00 = true;
				UnityEngine.Object.Instantiate<GameObject>(this.SnakeDie, base.GetComponent<Transform>().position, Quaternion.identity);
				UnityEngine.Object.Destroy(base.gameObject, 0.1f);
				this.snakeDie = true;
			}
			if (collider.gameObject.GetComponent<Enemy1>() != null && collider.gameObject.GetComponent<Enemy1>().EnemyState.RunFast)
			{
				UnityEngine.Object.Instantiate<GameObject>(this.SnakeDie, base.GetComponent<Transform>().position, Quaternion.identity);
				UnityEngine.Object.Destroy(base.gameObject, 0.1f);
				this.snakeDie = true;
			}
			if (collider.gameObject.GetComponent<Enemy1>() != null)
			{
				if (collider.gameObject.GetComponent<Enemy1>().EnemyState.Spin)
				{
					UnityEngine.Object.Instantiate<GameObject>(this.SnakeDie, base.GetComponent<Transform>().position, Quaternion.identity);
					UnityEngine.Object.Destroy(base.gameObject, 0.1f);
					this.snakeDie = true;
				}
				// Sleeping alone does not kill; the enemy must also be held.
				if (collider.gameObject.GetComponent<Enemy1>().EnemyState.Sleep && collider.gameObject.GetComponent<Enemy1>().holding)
				{
					UnityEngine.Object.Instantiate<GameObject>(this.SnakeDie, base.GetComponent<Transform>().position, Quaternion.identity);
					UnityEngine.Object.Destroy(base.gameObject, 0.1f);
					this.snakeDie = true;
				}
			}
			if (collider.gameObject.GetComponent<EnemyE01>() != null)
			{
				if (collider.gameObject.GetComponent<EnemyE01>().EnemyState.Spin)
				{
					UnityEngine.Object.Instantiate<GameObject>(this.SnakeDie, base.GetComponent<Transform>().position, Quaternion.identity);
					UnityEngine.Object.Destroy(base.gameObject, 0.1f);
					this.snakeDie = true;
				}
				if (collider.gameObject.GetComponent<EnemyE01>().EnemyState.Sleep && collider.gameObject.GetComponent<EnemyE01>().holding)
				{
					UnityEngine.Object.Instantiate<GameObject>(this.SnakeDie, base.GetComponent<Transform>().position, Quaternion.identity);
					UnityEngine.Object.Destroy(base.gameObject, 0.1f);
					this.snakeDie = true;
				}
			}
			if (collider.gameObject.GetComponent<EnemyE16>() != null && collider.gameObject.GetComponent<EnemyE16>().EnemyState.Spin)
			{
				UnityEngine.Object.Instantiate<GameObject>(this.SnakeDie, base.GetComponent<Transform>().position, Quaternion.identity);
				UnityEngine.Object.Destroy(base.gameObject, 0.1f);
				this.snakeDie = true;
			}
			// From here on, contact with any of the listed enemy types in its Frozen state kills
			// the snake.
			if (collider.gameObject.GetComponent<Enemy1>() != null && collider.gameObject.GetComponent<Enemy1>().EnemyState.Frozen)
			{
				UnityEngine.Object.Instantiate<GameObject>(this.SnakeDie, base.GetComponent<Transform>().position, Quaternion.identity);
				UnityEngine.Object.Destroy(base.gameObject, 0.1f);
				this.snakeDie = true;
			}
			if (collider.gameObject.GetComponent<EnemyE00>() != null && collider.gameObject.GetComponent<EnemyE00>().EnemyState.Frozen)
			{
				UnityEngine.Object.Instantiate<GameObject>(this.SnakeDie, base.GetComponent<Transform>().position, Quaternion.identity);
				UnityEngine.Object.Destroy(base.gameObject, 0.1f);
				this.snakeDie = true;
			}
			if (collider.gameObject.GetComponent<EnemyE01>() != null && collider.gameObject.GetComponent<EnemyE01>().EnemyState.Frozen)
			{
				UnityEngine.Object.Instantiate<GameObject>(this.SnakeDie, base.GetComponent<Transform>().position, Quaternion.identity);
				UnityEngine.Object.Destroy(base.gameObject, 0.1f);
				this.snakeDie = true;
			}
			if (collider.gameObject.GetComponent<EnemyE02>() != null && collider.gameObject.GetComponent<EnemyE02>().EnemyState.Frozen)
			{
				UnityEngine.Object.Instantiate<GameObject>(this.SnakeDie, base.GetComponent<Transform>().position, Quaternion.identity);
				UnityEngine.Object.Destroy(base.gameObject, 0.1f);
				this.snakeDie = true;
			}
			if (collider.gameObject.GetComponent<EnemyE04>() != null && collider.gameObject.GetComponent<EnemyE04>().EnemyState.Frozen)
			{
				UnityEngine.Object.Instantiate<GameObject>(this.SnakeDie, base.GetComponent<Transform>().position, Quaternion.identity);
				UnityEngine.Object.Destroy(base.gameObject, 0.1f);
				this.snakeDie = true;
			}
			if (collider.gameObject.GetComponent<EnemyE06>() != null && collider.gameObject.GetComponent<EnemyE06>().EnemyState.Frozen)
			{
				UnityEngine.Object.Instantiate<GameObject>(this.SnakeDie, base.GetComponent<Transform>().position, Quaternion.identity);
				UnityEngine.Object.Destroy(base.gameObject, 0.1f);
				this.snakeDie = true;
			}
			if (collider.gameObject.GetComponent<EnemyE07>() != null && collider.gameObject.GetComponent<EnemyE07>().EnemyState.Frozen)
			{
				UnityEngine.Object.Instantiate<GameObject>(this.SnakeDie, base.GetComponent<Transform>().position, Quaternion.identity);
				UnityEngine.Object.Destroy(base.gameObject, 0.1f);
				this.snakeDie = true;
			}
			if (collider.gameObject.GetComponent<EnemyE07B>() != null && collider.gameObject.GetComponent<EnemyE07B>().EnemyState.Frozen)
			{
				UnityEngine.Object.Instantiate<GameObject>(this.SnakeDie, base.GetComponent<Transform>().position, Quaternion.identity);
				UnityEngine.Object.Destroy(base.gameObject, 0.1f);
				this.snakeDie = true;
			}
			if (collider.gameObject.GetComponent<EnemyE10>() != null && collider.gameObject.GetComponent<EnemyE10>().EnemyState.Frozen)
			{
				UnityEngine.Object.Instantiate<GameObject>(this.SnakeDie, base.GetComponent<Transform>().position, Quaternion.identity);
				UnityEngine.Object.Destroy(base.gameObject, 0.1f);
				this.snakeDie = true;
			}
			if (collider.gameObject.GetComponent<EnemyE11>() != null && collider.gameObject.GetComponent<EnemyE11>().EnemyState.Frozen)
			{
				UnityEngine.Object.Instantiate<GameObject>(this.SnakeDie, base.GetComponent<Transform>().position, Quaternion.identity);
				UnityEngine.Object.Destroy(base.gameObject, 0.1f);
				this.snakeDie = true;
			}
			if (collider.gameObject.GetComponent<EnemyE12>() != null && collider.gameObject.GetComponent<EnemyE12>().EnemyState.Frozen)
			{
				UnityEngine.Object.Instantiate<GameObject>(this.SnakeDie, base.GetComponent<Transform>().position, Quaternion.identity);
				UnityEngine.Object.Destroy(base.gameObject, 0.1f);
				this.snakeDie = true;
			}
			if (collider.gameObject.GetComponent<EnemyE15>() != null && collider.gameObject.GetComponent<EnemyE15>().EnemyState.Frozen)
			{
				UnityEngine.Object.Instantiate<GameObject>(this.SnakeDie, base.GetComponent<Transform>().position, Quaternion.identity);
				UnityEngine.Object.Destroy(base.gameObject, 0.1f);
				this.snakeDie = true;
			}
			if (collider.gameObject.GetComponent<EnemyE16>() != null && collider.gameObject.GetComponent<EnemyE16>().EnemyState.Frozen)
			{
				UnityEngine.Object.Instantiate<GameObject>(this.SnakeDie, base.GetComponent<Transform>().position, Quaternion.identity);
				UnityEngine.Object.Destroy(base.gameObject, 0.1f);
				this.snakeDie = true;
			}
			if (collider.gameObject.GetComponent<EnemyE13>() != null && collider.gameObject.GetComponent<EnemyE13>().EnemyState.Frozen)
			{
				UnityEngine.Object.Instantiate<GameObject>(this.SnakeDie, base.GetComponent<Transform>().position, Quaternion.identity);
				UnityEngine.Object.Destroy(base.gameObject, 0.1f);
				this.snakeDie = true;
			}
			if (collider.gameObject.GetComponent<EnemyE14>() != null && collider.gameObject.GetComponent<EnemyE14>().EnemyState.Frozen)
			{
				UnityEngine.Object.Instantiate<GameObject>(this.SnakeDie, base.GetComponent<Transform>().position, Quaternion.identity);
				UnityEngine.Object.Destroy(base.gameObject, 0.1f);
				this.snakeDie = true;
			}
		}
	}
}
