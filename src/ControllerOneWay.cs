/*
 * Puts its object on layer 0 while something on PlatformMask lies below its centre line and the
 * GameManager's player controller reports grounded, and on layer 20 otherwise, checking every
 * frame. A row of downward rays starts at the collider's centre, is widened by Offset on each
 * side, and reaches 0.2 below the bottom. The ray length is fixed in Start from the bounds read in
 * Awake.
 */
using UnityEngine;

public class ControllerOneWay : MonoBehaviour
{
	public int NumberOfVerticalRays = 12;
	RaycastHit2D rayLeft, rayRight;
	float rayLength;

	public LayerMask PlatformMask;
	private float RayOffset = 0.1f;
	protected LayerMask _platformMaskSave;

	public float Offset = 0.5f;
	Rect _rayBoundsRectangle;
	protected BoxCollider2D _boxCollider;

	protected virtual void Awake()
	{
		_boxCollider = GetComponent<BoxCollider2D>();
		SetRaysParameters();
	}

	void Start()
	{
		// Half the height plus RayOffset plus 0.1, measured from the centre, so a ray ends 0.2
		// below the bottom edge.
		rayLength = _rayBoundsRectangle.height / 2 + RayOffset + 0.1f;
	}

	void Update()
	{
		CheckPlayer();
		// The check uses bounds from the previous frame, or from Awake, before they are refreshed.
		SetRaysParameters();
	}

	void CheckPlayer()
	{
		Vector2 _rayOriginMin = new Vector2(_rayBoundsRectangle.xMin - Offset, _rayBoundsRectangle.center.y);
		Vector2 _rayOriginMax = new Vector2(_rayBoundsRectangle.xMax + Offset, _rayBoundsRectangle.center.y);
		RaycastHit2D[] _contactArray = new RaycastHit2D[NumberOfVerticalRays];
		var foundContact = false;
		for (var i = 0; i < NumberOfVerticalRays; i++)
		{
			// Raycast
			var rayOriginPoint = Vector2.Lerp(_rayOriginMin, _rayOriginMax, (float)i / (NumberOfVerticalRays - 1));
			
			_contactArray[i] = CorgiRayCast(rayOriginPoint, Vector2.down, rayLength, PlatformMask, true, Color.blue);
			if (_contactArray[i])
            {
				foundContact = true;
			}
		}
		// A hit alone keeps layer 20 while the player is not grounded; because && stops at a false
		// first operand, the player lookup through PersistentSingleton runs only when a ray hit.
		if (foundContact && PersistentSingleton<GameManager>.Instance.Player._controller.State.IsGrounded)
		{
			CollisionsOff();
		}
		else
		{
			CollisionsOn();
		}

	}

	public static RaycastHit2D CorgiRayCast(Vector2 rayOriginPoint, Vector2 rayDirection, float rayDistance, LayerMask mask, bool debug, Color color)
	{
		Debug.DrawRay(rayOriginPoint, rayDirection * rayDistance, color);
		return Physics2D.Raycast(rayOriginPoint, rayDirection, rayDistance, mask);
	}

	// Set parameters for raycasts
	public virtual void SetRaysParameters()
	{
		_rayBoundsRectangle = new Rect(_boxCollider.bounds.min.x, _boxCollider.bounds.min.y, _boxCollider.bounds.size.x, _boxCollider.bounds.size.y);

		//draws marks for raycasting bounds
		{
			Debug.DrawLine(new Vector2(_rayBoundsRectangle.center.x, _rayBoundsRectangle.yMin), new Vector2(_rayBoundsRectangle.center.x, _rayBoundsRectangle.yMax)); //Draws Raycasting bounds ln
			Debug.DrawLine(new Vector2( _rayBoundsRectangle.xMin, _rayBoundsRectangle.center.y ), new Vector2( _rayBoundsRectangle.xMax, _rayBoundsRectangle.center.y ));		  //Draws Raycasting bound th			
		}
		
	}

	// turn raycasting back on
	public virtual void CollisionsOn()
	{
		gameObject.layer = 20;
	}

	// turn rays off
	public virtual void CollisionsOff()
	{
		gameObject.layer = 0;
	}
}
