/*
 * Moves a box-collider character by its own velocity each physics step and resolves collisions
 * with raycasts rather than with the physics engine. FixedUpdate applies gravity and turns speed
 * into a desired displacement, _newPosition. The side, below and above ray passes then trim that
 * displacement in that order, so each later pass sees the earlier cuts. Only after all three
 * passes does the transform move, and speed is then rebuilt from the displacement actually taken.
 * Callers push the controller through the force methods, which also fill _externalForce for one
 * step, while State holds the contact flags that the passes write and read.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ControllerEnemy : MonoBehaviour
{
	/// <summary>
	/// Velocity in world units per second; FixedUpdate replaces it each step with the displacement
	/// actually applied divided by the step time, so an outside write survives only as far as
	/// collision resolution allows.
	/// </summary>
	public Vector2 _speed;

	public float Gravity = -15f;

	/// <summary>
	/// Steepest surface, in degrees from straight up, that the side rays let the controller move
	/// into; a hit whose normal leans further, such as a wall at 90, stops horizontal movement.
	/// </summary>
	public float MaximumSlopeAngle = 45f;

	public float SpeedAccelerationOnGround = 10f;

	public float SpeedAccelerationInAir = 5f;

	public ControllerState State { get; protected set; }

	public GameObject StandingOn { get; protected set; }

	public Vector2 Speed
	{
		get { return _speed; }
	}

	public GameObject HitAbove { get; protected set; }

	public Vector3 ColliderCenter
	{
		// Scales the collider offset by the local scale only; rotation and parent scale are not
		// applied.
		get { return Vector3.Scale(transform.localScale, _boxCollider.offset); }
	}

	public Vector3 ColliderPosition
	{
		get { return transform.position + ColliderCenter; }
	}

	public Vector3 ColliderSize
	{
		get { return Vector3.Scale(transform.localScale, _boxCollider.size); }
	}

	public Vector3 BottomPosition
	{
		// World point at the middle of the collider's bottom edge, half the scaled height below
		// its centre.
		get { return new Vector3(ColliderPosition.x, ColliderPosition.y - ColliderSize.y / 2, ColliderPosition.z); }
	}
	// constants
	protected float _smallValue = 0.0001f;

	[Space(10)]
	[Header("Raycasting")]
	public int NumberOfHorizontalRays = 8;
	public int NumberOfVerticalRays = 8;
	/// <summary>
	/// Margin added to ray lengths beyond the collider's half extent: twice in the side pass, once
	/// in the below pass, and in the above pass only when grounded.
	/// </summary>
	public float RayOffset = 0.05f;

	[Space(10)]
	[Header("Collision Masks")]
	public LayerMask PlatformMask = 0;
	public LayerMask MovingPlatformMask = 0;
	/// <summary>
	/// The side and above passes leave these layers out; they are included only by the lowest side
	/// ray after a grounded step and by the below pass, unless the controller is rising from the
	/// air.
	/// </summary>
	public LayerMask EdgeColliderPlatformMask = 0;

	public float Physics2DPushForce = 2.0f;

	public Vector2 MaxVelocity = new Vector2(200f, 200f);

	public float movementDirection = 1.0f;
	
	/// <summary>
	/// Sum of pushes made through the force methods since the last physics step; FixedUpdate zeroes
	/// it at its end, so it reflects the current step only.
	/// </summary>
	protected Vector2 _externalForce;
	protected Vector2 _newPosition;
	protected BoxCollider2D _boxCollider;
	protected Transform _transform;
	/// <summary>
	/// Multiplies vertical speed every step when non-zero, so SlowFall(0) turns the slowing off.
	/// </summary>
	protected float _fallSlowFactor;
	/// <summary>
	/// Extra gravity used while standing on a moving platform; the below pass sets it to
	/// _movingPlatformsGravity and clears it when nothing is below.
	/// </summary>
	protected float _movingPlatformsCurrentGravity;
	protected Rect _rayBoundsRectangle;
	/// <summary>
	/// Side rays start this far inside the top and bottom of the bounds, so surfaces lying exactly
	/// at those edges are not struck by them.
	/// </summary>
	protected const float _obstacleHeightTolerance = .1f;
	protected List<RaycastHit2D> _contactList;
	/// <summary>
	/// Starting value for the shortest-hit search, larger than any ray length used here.
	/// </summary>
	protected const float _largeValue = 500000f;
	protected const float _movingPlatformsGravity = -150f;
	/// <summary>
	/// PlatformMask as set in the inspector, saved before Awake merges in the edge and moving
	/// masks, so that CollisionsOn can rebuild the combined mask.
	/// </summary>
	protected LayerMask _platformMaskSave;

	protected virtual void Awake()
	{
		_transform = transform;
		_contactList = new List<RaycastHit2D>();
		_boxCollider = GetComponent<BoxCollider2D>();
		State = new ControllerState();
		_platformMaskSave = PlatformMask;
		// From here on, every cast sees the edge and moving-platform layers unless a pass masks
		// the edge layers out again.
		PlatformMask |= EdgeColliderPlatformMask;
		PlatformMask |= MovingPlatformMask;
		State.Reset();
		SetRaysParameters();
	}

	void Start()
	{

	}

	void Update()
	{

	}

	/// <summary>
	/// Each force method writes both speed and the one-step external force; the external part tells
	/// the below pass that a push is upward and gives OnCorgiColliderHit its push direction.
	/// </summary>
	public virtual void AddForce(Vector2 force)
	{
		_speed += force;
		_externalForce += force;
	}

	public virtual void AddHorizontalForce(float x)
	{
		_speed.x += x;
		_externalForce.x += x;
	}

	public virtual void AddVerticalForce(float y)
	{
		_speed.y += y;
		_externalForce.y += y;
	}

	public virtual void SetForce(Vector2 force)
	{
		_speed = force;
		_externalForce = force;
	}

	public virtual void SetHorizontalForce(float x)
	{
		_speed.x = x;
		_externalForce.x = x;
	}

	/// <summary>
	/// A positive y here makes the below pass keep the upward move and clear IsCollidingBelow, so
	/// the controller leaves the ground that step.
	/// </summary>
	public virtual void SetVerticalForce(float y)
	{
		_speed.y = y;
		_externalForce.y = y;
	}

	protected virtual void FixedUpdate()
	{
		_contactList.Clear();

		// Inside FixedUpdate, Time.deltaTime is the fixed step; with the default Gravity of -15
		// and a 0.02 s step, vertical speed drops by 0.3 per step, and the -150 moving-platform
		// gravity adds 3 more.
		_speed.y += (Gravity + _movingPlatformsCurrentGravity) * Time.deltaTime;

		if (_fallSlowFactor != 0)
		{
			// Example: a factor of 0.9 keeps 90% of the vertical speed each step, after gravity is
			// applied.
			_speed.y *= _fallSlowFactor;
		}

		_newPosition = Speed * Time.deltaTime;

		// The previous flags are copied before Reset clears them, because the passes and the
		// landing check below read last step's contacts.
		State.WasGroundedLastFrame = State.IsCollidingBelow;
		State.WasTouchingTheCeilingLastFrame = State.IsCollidingAbove;
		State.Reset();
		// Sides run first on the raw displacement; below and above shift their ray origins by the
		// trimmed _newPosition.x, and above reads the _newPosition.y and grounded state that the
		// below pass left.
		SetRaysParameters();
		CastRaysToTheSidesRight();
		CastRaysBelow();
		CastRaysAbove();

		_transform.Translate(_newPosition, Space.World);
		// Bounds are refreshed after the move, so later calls see the collider where it now is.
		SetRaysParameters();

		if (Time.deltaTime > 0)
		{
			// Speed becomes what was really moved, so a cut made by a wall or floor also removes
			// that velocity; a zero step keeps the old speed rather than dividing by zero.
			_speed = _newPosition / Time.deltaTime;
		}
		_speed.x = Mathf.Clamp(_speed.x, -MaxVelocity.x, MaxVelocity.x);
		_speed.y = Mathf.Clamp(_speed.y, -MaxVelocity.y, MaxVelocity.y);

		// JustGotGrounded is set only on the first step of contact below that follows a step
		// without it.
		if (!State.WasGroundedLastFrame && State.IsCollidingBelow)
		{
			State.JustGotGrounded = true;
		}

		if(State.IsCollidingLeft || State.IsCollidingRight || State.IsCollidingBelow || State.IsCollidingRight)
		{
			OnCorgiColliderHit();
		}

		// Clearing here limits each push made through the force methods to the ray logic of one
		// physics step.
		_externalForce.x = 0;
		_externalForce.y = 0;
	}

	// used by other moving platforms to give them back their gravity
	public virtual void ResetMovingPlatformsGravity()
	{
		_movingPlatformsCurrentGravity = 0;
	}

	public float hitAngleUp;
	private float hitAngleDown;

	/// <summary>
	/// Casts a column of horizontal rays from the collider's vertical centre line in
	/// movementDirection; each ray covers half the width, twice RayOffset and this step's
	/// horizontal travel. The first hit steeper than MaximumSlopeAngle sets the side flag, records
	/// the hit for pushing, zeroes horizontal speed, trims _newPosition.x so the collider stops
	/// short, and ends the loop.
	/// </summary>
	protected virtual void CastRaysToTheSidesRight()
	{
		if(_speed.x < 0 || _externalForce.x < 0)
		{
			movementDirection = -1;
		}

		float distance = Mathf.Abs(_speed.x * Time.deltaTime) + _rayBoundsRectangle.width / 2 + RayOffset * 2;
		Vector2 rayOriginMin = new Vector2(_rayBoundsRectangle.center.x, _rayBoundsRectangle.yMin + _obstacleHeightTolerance);
		Vector2 rayOriginMax = new Vector2(_rayBoundsRectangle.center.x, _rayBoundsRectangle.yMax - _obstacleHeightTolerance);
		RaycastHit2D[] contactArray = new RaycastHit2D[NumberOfHorizontalRays];
		for (var i = 0; i < NumberOfHorizontalRays; i++)
		{
			// i/(N-1) runs from 0 to 1, spacing the rays evenly from bottom to top, so ray 0 is
			// the lowest.
			var rayOriginPoint = Vector2.Lerp(rayOriginMin, rayOriginMax, (float)i / (NumberOfHorizontalRays -1) );
			// Only the lowest ray, and only after a grounded step, also hits edge-collider
			// platforms.
			if(State.WasGroundedLastFrame && i == 0)
			{
				contactArray[i] = CorgiRayCast(rayOriginPoint, movementDirection * Vector2.right, distance, PlatformMask, true, Color.red);
			}
			else
			{
				contactArray[i] = CorgiRayCast(rayOriginPoint, movementDirection * Vector2.right, distance, PlatformMask & ~EdgeColliderPlatformMask, true, Color.red);
			}
			
			if (contactArray[i].distance > 0)
			{
				// Angle between the hit normal and up: 0 for flat ground, 90 for a vertical wall.
				hitAngleUp = Mathf.Abs(Vector2.Angle(contactArray[i].normal, Vector2.up));
				State.SlopeAngleUp = hitAngleUp;
				if (hitAngleUp > MaximumSlopeAngle)
				{
					
					if(movementDirection > 0)
					{
						State.IsCollidingRight = true;
					}
					else
					{
						State.IsCollidingLeft = true;
					}
					State.SlopeAngleOK = false;
					// Example moving right: a hit 0.7 from the centre line, with width 1 and
					// RayOffset 0.05, gives 0.7 - 0.5 - 0.1 = 0.1, leaving a gap of twice
					// RayOffset to the wall.
					if (movementDirection <= 0)
					{
						_newPosition.x = -Mathf.Abs(contactArray[i].point.x - rayOriginPoint.x) + _rayBoundsRectangle.width / 2 + RayOffset * 2;
					}
					else
					{
						_newPosition.x = Mathf.Abs(contactArray[i].point.x - rayOriginPoint.x) - _rayBoundsRectangle.width / 2 - RayOffset * 2;
					}
					_contactList.Add(contactArray[i]);
					_speed = new Vector2(0f, _speed.y);
					break;
				}
			}
		}

	}

	/// <summary>
	/// Casts rays downward from just above the centre, shifted by this step's horizontal move, and
	/// snaps the controller onto the nearest hit. Falling or jumping is set from the sign of the
	/// vertical move; moves within _smallValue change neither flag.
	/// </summary>
	protected virtual void CastRaysBelow()
	{
		if (_newPosition.y < -_smallValue)
		{
			State.IsFalling = true;
			State.Jumping = false;
		}
		else
		{
			if (_newPosition.y > _smallValue)
			{
				State.IsFalling = false;
				State.Jumping = true;
			}
		}

		// determine the distance for our ray. It's the extent (bounds) + the offset + the new position.
		float distance = _rayBoundsRectangle.height / 2 + RayOffset;
		// last physics resolution pass may have put us in the ground a bit, this will negate it
		if (_newPosition.y < 0)
			distance += Mathf.Abs(_newPosition.y);
			

			   
		// Example: height 1, RayOffset 0.05 and a downward move of 0.2 give a length of 0.5 + 0.05
		// + 0.2 = 0.75 from an origin 0.05 above the centre, reaching 0.2 below the bottom.
		Vector2 rayOriginMin = new Vector2( _rayBoundsRectangle.xMin + _newPosition.x, _rayBoundsRectangle.center.y + RayOffset);
		Vector2 rayOriginMax = new Vector2( _rayBoundsRectangle.xMax + _newPosition.x, _rayBoundsRectangle.center.y + RayOffset);
		RaycastHit2D[] contactArray = new RaycastHit2D[NumberOfVerticalRays];
		float shortestDistance = _largeValue;
		var shortestDistanceIndex = 0;
		var foundContact = false;
		for (var i = 0; i < NumberOfVerticalRays; i++)
		{
			// Raycast
			
			var rayOriginPoint = Vector2.Lerp(rayOriginMin, rayOriginMax, (float)i / (NumberOfVerticalRays - 1) );

			// Rising from the air ignores edge-collider platforms so the controller passes up
			// through them; otherwise they count as floor.
			if ( _newPosition.y > 0 && !State.WasGroundedLastFrame )
				contactArray[i] = CorgiRayCast(rayOriginPoint, -Vector2.up, distance, PlatformMask & ~EdgeColliderPlatformMask, true, Color.blue);
			else
				contactArray[i] = CorgiRayCast(rayOriginPoint, -Vector2.up, distance, PlatformMask, true, Color.blue);
			
			Vector2 hitPoint = contactArray[shortestDistanceIndex].point;
			if (Mathf.Abs(hitPoint.y - rayOriginPoint.y) < _smallValue)
				break;
			// A RaycastHit2D converts to true only when the ray struck a collider; the nearest
			// such hit is the one the controller is snapped to.
			if (contactArray[i])
			{
				foundContact = true;
				if (contactArray[i].distance < shortestDistance)
				{
					shortestDistanceIndex = i;
					shortestDistance = contactArray[i].distance;
				}
			}
		}

        if (foundContact)
        {
			// Only downward speed is dropped on contact; upward speed is kept for the checks
			// below.
			if (_speed.y < 0)
				_speed.y = 0;


			State.IsFalling = false;
			// Example for the snap below: with the origin 0.05 above the centre and a hit 0.6
			// below it, -0.6 + 0.5 + 0.05 = -0.05, which moves the bottom exactly onto the hit
			// point.
			State.IsCollidingBelow = true;

			// we adjust our new y to make sure we don't hit the ground next frame 
			_newPosition.y = -Mathf.Abs(contactArray[shortestDistanceIndex].point.y - rayOriginMin.y) + _rayBoundsRectangle.height / 2 + RayOffset;

			// colliding below and pushing up in the same frame = bad, this fixes that
			if (_externalForce.y > 0)
			{
				_newPosition.y += _speed.y * Time.deltaTime;
				State.IsCollidingBelow = false;
			}
			else
			{
				_externalForce.y = 0;
			}

			// Landing from the air while still rising keeps the upward move instead of snapping
			// down onto the hit.
			if (!State.WasGroundedLastFrame && _speed.y > 0)
			{
				_newPosition.y += _speed.y * Time.deltaTime;
			}

			// small adjustment to make sure only 0.00something gap under the controller
			if (Mathf.Abs(_newPosition.y) < _smallValue)
			{
				_newPosition.y = 0;
			}
			
			// moving platforms handling

			MovingPlatforms movingPlatform = contactArray[shortestDistanceIndex].collider.GetComponent<MovingPlatforms>();
			State.OnAMovingPlatform = false;
			// On a moving platform, the controller's transform is moved by the platform's
			// SpeedMovingPlatforms, the extra gravity presses it down, and its own vertical move
			// is cancelled for this step.
			if (movingPlatform != null)
			{				
				_movingPlatformsCurrentGravity = _movingPlatformsGravity;
				State.OnAMovingPlatform = true;
				transform.Translate(movingPlatform.SpeedMovingPlatforms * Time.deltaTime);
				
				_newPosition.y = 0;			
			}
		}
		else
		{
			// Nothing below: the platform gravity is removed and contact below is cleared.
			_movingPlatformsCurrentGravity = 0;
			State.IsCollidingBelow = false;
		}
	}
	
	/// <summary>
	/// Casts rays upward from the centre line. When airborne, each ray is this step's vertical move
	/// plus half the height; when grounded, it is RayOffset plus half the height.
	/// </summary>
	protected virtual void CastRaysAbove()
	{
		// we determine the distance of our rays by adding the collider height and the offset
		var distance = !State.IsGrounded ? _newPosition.y : RayOffset;
		distance += _rayBoundsRectangle.height / 2;

		// we define a couple of variables for future use
		var foundContact = false;
		Vector2 rayOriginMin = new Vector2( _rayBoundsRectangle.xMin + _newPosition.x, _rayBoundsRectangle.center.y );
		Vector2 rayOriginMax = new Vector2(_rayBoundsRectangle.xMax + _newPosition.x, _rayBoundsRectangle.center.y);
		RaycastHit2D[] contactArray = new RaycastHit2D[NumberOfVerticalRays];
		var shortestDistanceIndex = 0;
		float shortestDistance = _largeValue;

		// for each ray...
		for (var i = 0; i < NumberOfVerticalRays; i++)
		{
			// we raycast
			var rayOriginPoint = Vector2.Lerp(rayOriginMin, rayOriginMax, (float)i / (NumberOfVerticalRays - 1));
			contactArray[i] = CorgiRayCast(rayOriginPoint, Vector2.up, distance, PlatformMask & ~EdgeColliderPlatformMask, true, Color.green);
			
			if (contactArray[i])
			{
				foundContact = true;
				
				// Let's test for the shortestDistance
				if (contactArray[i].distance < shortestDistance)
				{
					shortestDistanceIndex = i;
					shortestDistance = contactArray[i].distance;

				}
			}
		}

		if (foundContact)
		{
			HitAbove = contactArray[shortestDistanceIndex].collider.gameObject;

			// we stop our character
			_speed.y = 0;

			// we adjust our movement vector position to match the raycast's hit
			_newPosition.y = shortestDistance - _rayBoundsRectangle.height / 2;
			// Distance to the ceiling minus half the height is how far the top may still rise; for
			// a grounded controller a negative result is clamped, so the ceiling never moves it
			// down.
			if (State.IsGrounded && _newPosition.y < 0)
				_newPosition.y = 0;

			// we flag our state
			State.IsCollidingAbove = true;

			// Horizontal motion is stopped only on the first step of ceiling contact.
			if (!State.WasTouchingTheCeilingLastFrame)
			{
				_newPosition.x = 0;
				_speed = new Vector2(0f, _speed.y);
			}
		}
	}

	/// <summary>
	/// Sets the rigidbody of each recorded side hit to a horizontal velocity of Physics2DPushForce,
	/// in the direction of this step's external x force; with no external x force the normalized
	/// vector is zero, so the body's velocity becomes zero.
	/// </summary>
	protected virtual void OnCorgiColliderHit()
	{
		foreach (RaycastHit2D hit in _contactList)
		{
			// we get a reference to the colliding object's Rigidbody component
			Rigidbody2D body = hit.collider.attachedRigidbody;

			if (body == null || body.isKinematic)
			{
				return;
			}

			// we want the force to be only horizontal
			Vector3 pushDirection = new Vector3(_externalForce.x, 0, 0);

			// apply
			body.velocity = pushDirection.normalized * Physics2DPushForce;
		}
	}

	// Set parameters for raycasts
	public virtual void SetRaysParameters()
	{
		// Built from the collider's world-space axis-aligned bounds, so position, scale and
		// rotation are all reflected.
		_rayBoundsRectangle = new Rect(_boxCollider.bounds.min.x, _boxCollider.bounds.min.y, _boxCollider.bounds.size.x, _boxCollider.bounds.size.y);

		//draws marks for raycasting bounds
		{
			Debug.DrawLine(new Vector2(_rayBoundsRectangle.center.x, _rayBoundsRectangle.yMin), new Vector2(_rayBoundsRectangle.center.x, _rayBoundsRectangle.yMax)); //Draws Raycasting bounds ln
			Debug.DrawLine(new Vector2( _rayBoundsRectangle.xMin, _rayBoundsRectangle.center.y ), new Vector2( _rayBoundsRectangle.xMax, _rayBoundsRectangle.center.y ));		  //Draws Raycasting bound th			
		}
		
	}

	/// <summary>
	/// Disables collisions for the given duration.
	/// </summary>
	/// <param name="duration">Duration.</param>
	public virtual IEnumerator DisableCollisions(float duration)
	{
		// Must be run through StartCoroutine; until the wait ends, every ray pass uses an empty
		// mask and hits nothing.
		CollisionsOff();
		yield return new WaitForSeconds(duration);
		CollisionsOn();
	}

	// turn raycasting back on
	public virtual void CollisionsOn()
	{
		// Rebuilds the merged mask from the saved inspector value, the same way Awake does.
		PlatformMask = _platformMaskSave;
		PlatformMask |= EdgeColliderPlatformMask;
		PlatformMask |= MovingPlatformMask;
	}

	// turn rays off
	public virtual void CollisionsOff()
	{
		// With an empty mask every pass misses, so nothing stops the controller and gravity
		// carries it through platforms.
		PlatformMask = 0;
	}

	/// <summary>
	/// Slows the fall.
	/// </summary>
	/// <param name="factor">Factor.</param>
	public virtual void SlowFall(float factor)
	{
		_fallSlowFactor = factor;
	}

	/// <summary>
	/// Draws the ray in the Scene view and returns the first hit on the mask; the debug flag is not
	/// read.
	/// </summary>
	public static RaycastHit2D CorgiRayCast(Vector2 rayOriginPoint, Vector2 rayDirection, float rayDistance, LayerMask mask, bool debug, Color color)
	{
		Debug.DrawRay(rayOriginPoint, rayDirection * rayDistance, color);
		return Physics2D.Raycast(rayOriginPoint, rayDirection, rayDistance, mask);
	}
}
