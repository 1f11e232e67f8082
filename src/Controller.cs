/*
 * Moves a box-collider body each physics step by casting rays rather than relying on Rigidbody2D
 * collisions. FixedUpdate adds gravity to _speed and turns it into a planned displacement. The
 * side, below and above ray passes then shrink or zero that displacement against walls, ground and
 * ceilings, and the body is translated once. Callers drive motion through the Add/Set force
 * methods, whose external part lasts only one step, and read the result from State, Speed and
 * StandingOn. Speed is rebuilt from the displacement actually applied, so blocked motion stops,
 * and the collision mask can be swapped at runtime.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Expects a BoxCollider2D on the same object; Awake reads it and every ray pass works from its
/// bounds.
/// </summary>
public class Controller : MonoBehaviour
{
    public ControllerState State { get; protected set; }
    public GameObject StandingOn { get; protected set; }
    /// <summary>
    /// Returns a copy of _speed, so changing the returned Vector2 does not affect motion; use the
    /// force methods instead.
    /// </summary>
    public Vector2 Speed { get { return _speed; } }
    public GameObject HitAbove { get; protected set; }
    /// <summary>
    /// Units per second squared added to vertical speed each step; with -15 and a 0.02 s step,
    /// speed.y drops by 0.3 per step.
    /// </summary>
    public float Gravity = -15f;
    /// <summary>
    /// Degrees between a side-ray hit normal and up above which the hit counts as a wall; a flat
    /// floor is 0 and a vertical wall 90.
    /// </summary>
    public float MaximumSlopeAngle = 45f;
    public float SpeedAccelerationOnGround = 10f;
    public float SpeedAccelerationInAir = 5f;
    public Vector2 _speed;
    /// <summary>
    /// Force added through the Add/Set methods during the current step. It picks the side-ray
    /// direction, lets an upward push leave the ground and aims pushes, and it is zeroed at the end
    /// of FixedUpdate.
    /// </summary>
    private Vector2 _externalForce;
    /// <summary>
    /// Planned displacement for the current step, not a position: the ray passes clamp it, then it
    /// is applied with one Translate.
    /// </summary>
    private Vector2 _newPosition;
    /// <summary>
    /// Dead zone for vertical movement: displacements within ±0.0001 count as neither rising nor
    /// falling, and tiny ground corrections snap to zero.
    /// </summary>
    protected float _smallValue = 0.0001f;
    protected BoxCollider2D _boxCollider;
    private Transform _transform;
    /// <summary>
    /// When non-zero, multiplies vertical speed every step after gravity; 0.9 keeps 90% of it per
    /// step, and 0 turns the effect off.
    /// </summary>
    public float _fallSlowFactor;
    /// <summary>
    /// Extra gravity added while standing on a MovingPlatforms object; the below pass sets it to
    /// _movingPlatformsGravity on one and to zero off one.
    /// </summary>
    public float _movingPlatformsCurrentGravity;
    /// <summary>
    /// World-space bounds of the box collider, refreshed by SetRaysParameters before the ray passes
    /// and again after the move.
    /// </summary>
    protected Rect _rayBoundsRectangle;

    [Space(10)]
    [Header("Raycasting")]
    public int NumberOfHorizontalRays = 8;
    public int NumberOfVerticalRays = 8;
    public float RayOffset = 0.05f;
    /// <summary>
    /// Starts the lowest and highest side rays 0.05 inside the bottom and top of the bounds.
    /// </summary>
    protected const float _obstacleHeightTolerance = 0.05f;
    /// <summary>
    /// Wall hits from the travel-side pass collected this step; cleared at the start of FixedUpdate
    /// and consumed by OnCorgiColliderHit.
    /// </summary>
    protected List<RaycastHit2D> _contactList;
    /// <summary>
    /// Starting value for the nearest-hit search in the vertical passes.
    /// </summary>
    protected const float _largeValue = 500f;
    /// <summary>
    /// With Gravity -15 and a 0.02 s step, standing on a moving platform makes speed.y drop by (−15
    /// − 250) × 0.02 = 5.3 per step instead of 0.3.
    /// </summary>
    protected const float _movingPlatformsGravity = -250f;

    [Space(10)]
    [Header("Collision Masks")]
    public LayerMask PlatformMask = 0;
    public LayerMask MovingPlatformMask = 0;
    public LayerMask EdgeColliderPlatformMask = 0;
    /// <summary>
    /// Inspector value of PlatformMask, saved before the edge-collider and moving-platform layers
    /// are merged in, so CollisionsOn can rebuild the full mask.
    /// </summary>
    protected LayerMask _platformMaskSave;
    /// <summary>
    /// Mask that CollisionsOff switches to.
    /// </summary>
    public LayerMask _ground;

    /// <summary>
    /// Speed given to a dynamic Rigidbody2D the body walks into.
    /// </summary>
    public float Physics2DPushForce = 2f;
    /// <summary>
    /// Per-axis limit applied to Speed after each step, in both directions.
    /// </summary>
    public Vector2 MaxVelocity = new Vector2(200f, 200f);

    /// <summary>
    /// Angle between up and the normal of the last travel-side ray hit.
    /// </summary>
    public float hitAngleUp;
    private float hitAngleDown;

    private MovingPlatforms movingPlatforms;
    private Vector2 speedMoving;

    /// <summary>
    /// Scales the collider offset by the local scale only, without rotation; scale (2,1,1) with
    /// offset (0.5,0.25) gives (1,0.25,0).
    /// </summary>
    public Vector3 ColliderCenter
    {
        get
        {
            return Vector3.Scale(transform.localScale, _boxCollider.offset);
        }
    }

    public Vector3 ColliderPosition
    {
        get
        {
            return transform.position + ColliderCenter;
        }
    }

    public Vector3 ColliderSize
    {
        get
        {
            return Vector3.Scale(transform.localScale, _boxCollider.size);
        }
    }

    /// <summary>
    /// Middle of the collider's bottom edge: with a collider position y of 3 and a scaled height of
    /// 2, y is 2.
    /// </summary>
    public Vector3 BottomPosition
    {
        get
        {
            return new Vector3(ColliderPosition.x, ColliderPosition.y - ColliderSize.y / 2, ColliderPosition.z);
        }
    }

    public GameObject CheckOneWayRight;
    public GameObject CheckOneWayLeft;
    public float OffSet;

    /// <summary>
    /// PlatformMask is saved first, then merged with the edge-collider and moving-platform layers,
    /// so rays hit all three kinds of surface by default. Bounds are computed here so they exist
    /// before the first step.
    /// </summary>
    protected virtual void Awake()
    {
        _transform = transform;
        _contactList = new List<RaycastHit2D>();
        _boxCollider = GetComponent<BoxCollider2D>();
        State = new ControllerState();

        _platformMaskSave = PlatformMask;
        PlatformMask |= EdgeColliderPlatformMask;
        PlatformMask |= MovingPlatformMask;

        State.Reset();
        SetRaysParameters();

    }

    private void Start()
    {

    }

    private void Update()
    {

    }

    /// <summary>
    /// Adds to both the lasting speed and this step's external force. The speed change persists;
    /// the external part is cleared at the end of the next FixedUpdate.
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

    /// <summary>
    /// Overwrites speed and external force together, discarding earlier additions this step.
    /// </summary>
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

    public virtual void SetVerticalForce(float y)
    {
        _speed.y = y;
        _externalForce.y = y;
    }

    /// <summary>
    /// Step order matters. The sides are cast before below and above, so the vertical rays start
    /// from the horizontally clamped position. Last step's flags are copied before State.Reset
    /// wipes them. Inside FixedUpdate, Time.deltaTime is the fixed step length.
    /// </summary>
    protected virtual void FixedUpdate()
    {
        _contactList.Clear();

        _speed.y += (Gravity + _movingPlatformsCurrentGravity) * Time.deltaTime;

        if (_fallSlowFactor != 0)
        {
            _speed.y *= _fallSlowFactor;
        }

        // Speed (5, -2) over 0.02 s plans a move of (0.1, -0.04).
        _newPosition = Speed * Time.deltaTime;

        // Snapshot taken before Reset so the passes can tell a fresh landing or ceiling touch from
        // a continuing one.
        State.WasGroundedLastFrame = State.IsCollidingBelow;
        State.WasTouchingTheCeilingLastFrame = State.IsCollidingAbove;

        State.Reset();

        SetRaysParameters();

        CastRaysToTheSidesRight();
        CastRaysToTheSidesLeft();
        CastRaysBelow();
        CastRaysAbove();

        // The one main move of the step; a moving-platform carry in CastRaysBelow has already
        // moved the transform separately.
        _transform.Translate(_newPosition);

        SetRaysParameters();

        if (Time.deltaTime > 0)
        {
            // A wall that cut a 0.1 move to 0.04 over 0.02 s leaves speed.x at 2; a step with
            // deltaTime 0 keeps the old speed.
            _speed = _newPosition / Time.deltaTime;
        }

        _speed.x = Mathf.Clamp(_speed.x, -MaxVelocity.x, MaxVelocity.x);
        _speed.y = Mathf.Clamp(_speed.y, -MaxVelocity.y, MaxVelocity.y);

        // True only on the step where ground contact starts.
        if (!State.WasGroundedLastFrame && State.IsCollidingBelow)
        {
            State.JustGotGrounded = true;
        }

        if (State.IsCollidingLeft
            || State.IsCollidingRight
            || State.IsCollidingBelow
            || State.IsCollidingRight)
        {
            OnCorgiColliderHit();
        }

        // Cleared last, after OnCorgiColliderHit has read it for the push direction.
        _externalForce.x = 0f;
        _externalForce.y = 0f;
    }

    public virtual void ResetMovingPlatformsGravity()
    {
        _movingPlatformsCurrentGravity = 0f;
    }

    /// <summary>
    /// Casts the travel-side rays. Direction is left if either speed or external force points left,
    /// otherwise right. Rays start on the center line, so their reach covers half the width, twice
    /// RayOffset, a 0.02 margin and this step's travel. Width 1, RayOffset 0.05, speed.x 5 and 0.02
    /// s give 0.72.
    /// </summary>
    protected virtual void CastRaysToTheSidesRight()
    {
        float directionX = 1f;
        if (_speed.x < 0f || _externalForce.x < 0f)
        {
            directionX = -1f;
        }

        float rayDistance = Mathf.Abs(_speed.x * Time.deltaTime) + _rayBoundsRectangle.width / 2 + RayOffset * 2 + 0.02f;
        Vector2 rayOriginMin = new Vector2(_rayBoundsRectangle.center.x, _rayBoundsRectangle.yMin + _obstacleHeightTolerance);
        Vector2 rayOriginMax = new Vector2(_rayBoundsRectangle.center.x, _rayBoundsRectangle.yMax - _obstacleHeightTolerance);

        RaycastHit2D[] raycastHit2Ds = new RaycastHit2D[NumberOfHorizontalRays];

        for (var i = 0; i < NumberOfHorizontalRays; i++)
        {
            // Spreads origins evenly from bottom to top; with 8 rays, t runs 0, 1/7 … 1.
            var rayOrigin = Vector2.Lerp(rayOriginMin, rayOriginMax, (float)i / (NumberOfHorizontalRays - 1));

            // Only the lowest ray includes edge-collider platforms, and only when grounded last
            // step.
            if (State.WasGroundedLastFrame && i == 0)
            {
                raycastHit2Ds[i] = Controller.CorgiRayCast(rayOrigin, directionX * Vector2.right, rayDistance, PlatformMask, true, Color.red);
            }
            else
            {
                raycastHit2Ds[i] = Controller.CorgiRayCast(rayOrigin, directionX * Vector2.right, rayDistance, PlatformMask & ~EdgeColliderPlatformMask, true, Color.red);
            }

            // A hit at distance 0, as when the origin is already inside a collider, is treated as
            // no hit.
            if (raycastHit2Ds[i].distance > 0)
            {
                hitAngleUp = Mathf.Abs(Vector2.Angle(raycastHit2Ds[i].normal, Vector2.up));
                State.SlopeAngleUp = hitAngleUp;

                // Shallower hits are slopes: they only record the angle, and the loop continues.
                if (hitAngleUp > MaximumSlopeAngle)
                {
                    CheckOneWayRight = raycastHit2Ds[i].collider.gameObject;

                    // A steep hit on the OneWayPlatforms layer clears this side's flag and ends
                    // the whole pass, so later rays are not checked.
                    if (CheckOneWayRight.layer == LayerMask.NameToLayer("OneWayPlatforms"))
                    {
                        if (directionX > 0f)
                        {
                            State.IsCollidingRight = false;
                        }
                        else
                        {
                            State.IsCollidingLeft = false;
                        }

                        return;
                    }

                    if (directionX > 0f)
                    {
                        State.IsCollidingRight = true;
                    }
                    else
                    {
                        State.IsCollidingLeft = true;
                    }

                    State.SlopeAngleOK = false;

                    // Clamps travel so the bounds stop 2 × RayOffset short of the hit. Moving
                    // right with the hit 0.8 from center, width 1 and RayOffset 0.05 gives 0.8 −
                    // 0.5 − 0.1 = 0.2; moving left, the same hit gives −0.2.
                    if (directionX <= 0)
                    {
                        _newPosition.x = -Mathf.Abs(raycastHit2Ds[i].point.x - rayOriginMin.x)
                                         + _rayBoundsRectangle.width / 2
                                         + RayOffset * 2;
                    }
                    else
                    {
                        _newPosition.x = Mathf.Abs(raycastHit2Ds[i].point.x - rayOriginMin.x)
                                         - _rayBoundsRectangle.width / 2
                                         - RayOffset * 2;
                    }

                    _contactList.Add(raycastHit2Ds[i]);
                    // Horizontal speed is zeroed and the loop stops at the first wall, so lower
                    // rays decide which wall is used.
                    _speed = new Vector2(0f, _speed.y);

                    break;
                }
            }
        }
    }

    /// <summary>
    /// Casts mirrored rays on the side away from travel, recording SlopeAngleDown and that side's
    /// collision flag. It never clamps movement, zeroes speed or records contacts, and it does not
    /// stop at the first wall. Direction is recomputed here: if the travel-side pass zeroed
    /// _speed.x and no external force points left, directionX is +1 and these rays go left.
    /// </summary>
    protected virtual void CastRaysToTheSidesLeft()
    {
        float directionX = 1f;
        if (_speed.x < 0f || _externalForce.x < 0f)
        {
            directionX = -1f;
        }

        float rayDistance = Mathf.Abs(_speed.x * Time.deltaTime) + _rayBoundsRectangle.width / 2 + RayOffset * 2 + 0.02f;
        Vector2 rayOriginMin = new Vector2(_rayBoundsRectangle.center.x, _rayBoundsRectangle.yMin + _obstacleHeightTolerance);
        Vector2 rayOriginMax = new Vector2(_rayBoundsRectangle.center.x, _rayBoundsRectangle.yMax - _obstacleHeightTolerance);

        RaycastHit2D[] raycastHit2Ds = new RaycastHit2D[NumberOfHorizontalRays];

        for (var i = 0; i < NumberOfHorizontalRays; i++)
        {
            var rayOrigin = Vector2.Lerp(rayOriginMin, rayOriginMax, (float)i / (NumberOfHorizontalRays - 1));

            if (State.WasGroundedLastFrame && i == 0)
            {
                raycastHit2Ds[i] = Controller.CorgiRayCast(rayOrigin, directionX * Vector2.left, rayDistance, PlatformMask, true, Color.yellow);
            }
            else
            {
                raycastHit2Ds[i] = Controller.CorgiRayCast(rayOrigin, directionX * Vector2.left, rayDistance, PlatformMask & ~EdgeColliderPlatformMask, true, Color.yellow);
            }

            if (raycastHit2Ds[i].distance > 0)
            {
                hitAngleDown = Mathf.Abs(Vector2.Angle(raycastHit2Ds[i].normal, Vector2.up));
                State.SlopeAngleDown = hitAngleDown;

                if (hitAngleDown > MaximumSlopeAngle)
                {
                    CheckOneWayLeft = raycastHit2Ds[i].collider.gameObject;

                    // A one-way layer hit clears the flag for this side and ends the pass.
                    if (CheckOneWayLeft.layer == LayerMask.NameToLayer("OneWayPlatforms"))
                    {
                        if (directionX > 0f)
                        {
                            State.IsCollidingLeft = false;
                        }
                        else
                        {
                            State.IsCollidingRight = false;
                        }

                        return;
                    }

                    // Casting left (directionX +1) sets IsCollidingLeft; casting right sets
                    // IsCollidingRight.
                    if (directionX > 0f)
                    {
                        State.IsCollidingLeft = true;
                    }
                    else
                    {
                        State.IsCollidingRight = true;
                    }

                    State.SlopeAngleOK = false;
                }
            }
        }
    }

    /// <summary>
    /// Finds ground under the body after horizontal clamping, snaps the planned vertical move onto
    /// the nearest hit, and carries the body along with a moving platform.
    /// </summary>
    protected virtual void CastRaysBelow()
    {
        // Classifies vertical motion with a ±_smallValue dead zone; inside it, both flags keep the
        // values State.Reset gave them.
        if (_newPosition.y < -_smallValue)
        {
            State.IsFalling = true;
            State.Jumping = false;
        }
        else if (_newPosition.y > _smallValue)
        {
            State.IsFalling = false;

            State.Jumping = true;
        }

        // With positive Gravity, the ground rays run only while falling.
        if ((Gravity > 0) && (!State.IsFalling))
        {
            return;
        }

        // Origins sit RayOffset above the center, so half the height plus RayOffset reaches
        // exactly the bottom edge, and downward travel is added. Height 1, RayOffset 0.05 and a
        // move of −0.1 give 0.65.
        float rayDistance = _rayBoundsRectangle.height / 2 + RayOffset;
        if (_newPosition.y < 0)
        {
            rayDistance += Mathf.Abs(_newPosition.y);
        }

        // Shifted by the already clamped horizontal move, so ground is sampled where the body will
        // be.
        var rayOriginMin = new Vector2(_rayBoundsRectangle.xMin + _newPosition.x, _rayBoundsRectangle.center.y + RayOffset);
        var rayOriginMax = new Vector2(_rayBoundsRectangle.xMax + _newPosition.x, _rayBoundsRectangle.center.y + RayOffset);

        RaycastHit2D[] raycastHit2Ds = new RaycastHit2D[NumberOfVerticalRays];

        float closestDistance = _largeValue;
        var closest = 0;
        var rayHit = false;

        for (var i = 0; i < NumberOfVerticalRays; i++)
        {
            var rayOrigin = Vector2.Lerp(rayOriginMin, rayOriginMax, (float)i / (NumberOfVerticalRays - 1));
            // While rising without having been grounded, edge-collider platforms are left out of
            // the mask, so they cannot catch the body from below.
            if ((_newPosition.y > 0) && (!State.WasGroundedLastFrame))
            {
                raycastHit2Ds[i] = Controller.CorgiRayCast(rayOrigin, -Vector2.up, rayDistance, PlatformMask & ~EdgeColliderPlatformMask, true, Color.blue);
            }
            else
            {
                raycastHit2Ds[i] = Controller.CorgiRayCast(rayOrigin, -Vector2.up, rayDistance, PlatformMask, true, Color.blue);
            }
            Vector2 point = raycastHit2Ds[closest].point;
            if (Mathf.Abs(point.y - rayOriginMin.y) < _smallValue)
            {
                break;
            }
            // RaycastHit2D converts to true only when a collider was hit; the nearest hit across
            // all rays wins.
            if (raycastHit2Ds[i])
            {
                rayHit = true;
                if (raycastHit2Ds[i].distance < closestDistance)
                {
                    closest = i;
                    closestDistance = raycastHit2Ds[i].distance;
                }
            }
        }

        if (rayHit)
        {
            StandingOn = raycastHit2Ds[closest].collider.gameObject;

            // Landing from the air on a one-way platform whose surface is more than RayOffset
            // above the bottom edge does not ground the body; such a hit lies less than half the
            // height from the origin.
            if (!State.WasGroundedLastFrame)
            {
                if ((closestDistance < _rayBoundsRectangle.size.y / 2) && (StandingOn.layer == LayerMask.NameToLayer("OneWayPlatforms")))
                {
                    State.IsCollidingBelow = false;
                    return;
                }
            }

            State.IsFalling = false;
            State.IsCollidingBelow = true;
            // Moves the bottom onto the hit. With the hit 0.6 below the origin, height 1 and
            // RayOffset 0.05, the move is −0.6 + 0.5 + 0.05 = −0.05.
            _newPosition.y = -Mathf.Abs(raycastHit2Ds[closest].point.y - rayOriginMin.y)
                             + _rayBoundsRectangle.height / 2
                             + RayOffset;

            // An upward external force this step keeps its rise and leaves the ground, so a jump
            // impulse is not snapped back.
            if (_externalForce.y > 0f)
            {
                _newPosition.y += _speed.y * Time.deltaTime;
                State.IsCollidingBelow = false;
            }

            // Rising onto a surface from the air keeps the upward travel.
            if (!State.WasGroundedLastFrame && _speed.y > 0)
            {
                _newPosition.y += _speed.y * Time.deltaTime;
            }

            if (Mathf.Abs(_newPosition.y) < _smallValue)
            {
                _newPosition.y = 0;
            }

            movingPlatforms = raycastHit2Ds[closest].collider.GetComponent<MovingPlatforms>();
            State.OnAMovingPlatform = false;

            //If the object we're standing on has a MovingPlatform component
            if (movingPlatforms != null)
            {
                // The extra gravity keeps pressing the body onto the platform. The platform's own
                // velocity is applied straight to the transform, and this step's vertical travel
                // is zeroed.
                _movingPlatformsCurrentGravity = _movingPlatformsGravity;
                State.OnAMovingPlatform = true;

                // && binds tighter than ||: the platform's x motion is dropped only when it moves
                // toward a side that is colliding.
                if (movingPlatforms.SpeedMovingPlatforms.x < 0 && State.IsCollidingLeft
                    || movingPlatforms.SpeedMovingPlatforms.x > 0 && State.IsCollidingRight)
                {
                    speedMoving = new Vector2(0, movingPlatforms.SpeedMovingPlatforms.y);
                }
                else
                {
                    speedMoving = movingPlatforms.SpeedMovingPlatforms;
                }

                // This Translate happens before the main one in FixedUpdate, so it is not counted
                // in the rebuilt Speed.
                transform.Translate(speedMoving * Time.deltaTime);
                _newPosition.y = 0;
            }
            else
            {
                _movingPlatformsCurrentGravity = 0f;
            }

        }
        else
        {
            // No ground: extra gravity is cleared, and StandingOn keeps the last object it was set
            // to.
            _movingPlatformsCurrentGravity = 0f;
            State.IsCollidingBelow = false;
        }
    }

    /// <summary>
    /// Stops upward motion at a ceiling. When grounded, the rays reach only RayOffset past the top
    /// edge.
    /// </summary>
    protected virtual void CastRaysAbove()
    {
        if (_newPosition.y < 0)
        {
            return;
        }

        // Reach when airborne is this step's planned rise above half the height.
        float rayDistance = (!State.IsGrounded) ? _newPosition.y : RayOffset;
        rayDistance += _rayBoundsRectangle.height / 2;

        var hitConnected = false;

        // Origins are on the center line, shifted by the clamped horizontal move; edge-collider
        // platforms are excluded from this mask.
        var rayOriginMin = new Vector2(_rayBoundsRectangle.xMin + _newPosition.x, _rayBoundsRectangle.center.y);
        var rayOriginMax = new Vector2(_rayBoundsRectangle.xMax + _newPosition.x, _rayBoundsRectangle.center.y);

        RaycastHit2D[] raycastHit2Ds = new RaycastHit2D[NumberOfVerticalRays];

        float closestDistance = _largeValue;
        var closest = 0;

        for (var i = 0; i < NumberOfVerticalRays; i++)
        {
            var rayOrigin = Vector2.Lerp(rayOriginMin, rayOriginMax, i / (float)(NumberOfVerticalRays - 1));

            raycastHit2Ds[i] = Controller.CorgiRayCast(rayOrigin, Vector2.up, rayDistance, PlatformMask & ~EdgeColliderPlatformMask, true, Color.green);
            if (raycastHit2Ds[i])
            {
                hitConnected = true;
                if (raycastHit2Ds[i].distance < closestDistance)
                {
                    closestDistance = raycastHit2Ds[i].distance;
                }
            }
        }

        // Any hit stops vertical motion outright rather than moving the body up to the ceiling.
        if (hitConnected)
        {
            _speed.y = 0f;
            _newPosition.y = 0f;

            if (State.IsGrounded && _newPosition.y < 0)
            {
                _newPosition.y = 0;
            }

            State.IsCollidingAbove = true;

            // On the first step touching a ceiling horizontal motion is cancelled too; later steps
            // keep it, so the body can slide along.
            if (!State.WasTouchingTheCeilingLastFrame)
            {
                _newPosition.x = 0f;
                _speed = new Vector2(0, _speed.y);
            }
        }
    }

    /// <summary>
    /// Pushes each recorded wall's dynamic Rigidbody2D at Physics2DPushForce along the sign of this
    /// step's external horizontal force. With no such force, the normalized vector is zero and that
    /// body's velocity becomes zero. The loop returns at the first contact whose collider has no
    /// Rigidbody2D or a kinematic one, so later contacts are not pushed.
    /// </summary>
    protected virtual void OnCorgiColliderHit()
    {
        foreach (RaycastHit2D raycastHit2D in _contactList)
        {
            Rigidbody2D attachedRigidbody = raycastHit2D.collider.attachedRigidbody;
            if (attachedRigidbody == null || attachedRigidbody.isKinematic)
            {
                return;
            }
            Vector3 pushDirection = new Vector3(_externalForce.x, 0f, 0f);
            attachedRigidbody.velocity = pushDirection.normalized * Physics2DPushForce;
        }
    }

    /// <summary>
    /// Rebuilds the ray bounds from the collider's world bounds and draws a center cross in the
    /// Scene view.
    /// </summary>
    public virtual void SetRaysParameters()
    {
        _rayBoundsRectangle = new Rect(
            _boxCollider.bounds.min.x,
            _boxCollider.bounds.min.y,
            _boxCollider.bounds.size.x,
            _boxCollider.bounds.size.y);

        Debug.DrawLine(new Vector2(_rayBoundsRectangle.center.x, _rayBoundsRectangle.yMin), new Vector2(_rayBoundsRectangle.center.x, _rayBoundsRectangle.yMax));
        Debug.DrawLine(new Vector2(_rayBoundsRectangle.xMin, _rayBoundsRectangle.center.y), new Vector2(_rayBoundsRectangle.xMax, _rayBoundsRectangle.center.y));
    }

    /// <summary>
    /// Must be run with StartCoroutine. It switches to the _ground mask for duration seconds, then
    /// restores the full mask regardless of other mask changes made meanwhile.
    /// </summary>
    public virtual IEnumerator DisableCollisions(float duration)
    {
        CollisionsOff();
        yield return new WaitForSeconds(duration);
        CollisionsOn();
    }

    /// <summary>
    /// Rebuilds the full mask from the saved inspector value, as Awake does.
    /// </summary>
    public virtual void CollisionsOn()
    {
        PlatformMask = _platformMaskSave;
        PlatformMask |= EdgeColliderPlatformMask;
        PlatformMask |= MovingPlatformMask;
    }

    public virtual void CollisionsOff()
    {
        PlatformMask = _ground;
    }

    /// <summary>
    /// Mask 0 makes every ray miss.
    /// </summary>
    public virtual void CollisionsOffAll()
    {
        PlatformMask = 0;
    }

    public virtual void SlowFall(float factor)
    {
        _fallSlowFactor = factor;
    }

    /// <summary>
    /// Draws the ray in the Scene view whatever debug is, then returns the first hit within
    /// rayDistance on the mask's layers.
    /// </summary>
    public static RaycastHit2D CorgiRayCast(Vector2 rayOriginPoint, Vector2 rayDirection, float rayDistance, LayerMask mask, bool debug, Color color)
    {
        Debug.DrawRay(rayOriginPoint, rayDirection * rayDistance, color);
        return Physics2D.Raycast(rayOriginPoint, rayDirection, rayDistance, mask);
    }
}
