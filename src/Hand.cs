using UnityEngine;

/// <summary>
/// Falls under physics until the ground is within 0.8 units, then holds still by going kinematic;
/// removed after 2 seconds.
/// </summary>
public class Hand : MonoBehaviour {
	public LayerMask LayerMask;
	RaycastHit2D rayDown;
	float RayLength = 0.8f;
	public float speed;
	// Use this for initialization
	void Start () 
	{
		Destroy(gameObject, 2f);
	}
	
	// Update is called once per frame
	void Update () 
	{
		CheckRayCast();
		if (rayDown)
		{
			// Kinematic keeps any existing velocity but ignores gravity, so the fall's velocity is
			// dropped for it to hold.
			GetComponent<Rigidbody2D>().isKinematic = true;
			GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		} else {
			GetComponent<Rigidbody2D>().isKinematic = false;
		}
	}
	public void CheckRayCast()
    {
        Vector2 rayOriginPoint;
        rayOriginPoint = new Vector2(transform.position.x, transform.position.y);

        rayDown = CorgiRayCast(rayOriginPoint, Vector2.down, RayLength, LayerMask, true, Color.red);
    }
    public static RaycastHit2D CorgiRayCast(Vector2 rayOriginPoint, Vector2 rayDirection, float rayDistance, LayerMask mask, bool debug, Color color)
    {
        Debug.DrawRay(rayOriginPoint, rayDirection * rayDistance, color);

        return Physics2D.Raycast(rayOriginPoint, rayDirection, rayDistance, mask);
    }
}
