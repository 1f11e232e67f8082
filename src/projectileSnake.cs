/*
 * Ends a projectile when it meets ground or the player. Each Update casts two rays against
 * LayerMask: one rightward from 0.2 left of centre, one upward from 0.2 below it. On the first
 * hit, the projectile stops, plays "FireDie" and is destroyed after half a second. Touching a
 * Player-tagged trigger does the same, but with a one-second delay.
 */
using UnityEngine;

public class projectileSnake : MonoBehaviour {
    tk2dSpriteAnimator animator;
    public RaycastHit2D RayCheckLR;
    public RaycastHit2D RayCheckUD;

    public float RayLength;
    public bool checkGround;

    public LayerMask LayerMask;

    // Use this for initialization
    void Start () {
        animator = GetComponent<tk2dSpriteAnimator>();
    }

	// Update is called once per frame
	void Update ()
    {
        
        CheckRayCast();


        if (RayCheckLR || RayCheckUD)
        {
            // checkGround makes this response run once. The layer and tag changes mean anything
            // filtering by them no longer matches the projectile during its last half second.
            if (!checkGround)
            {

                animator.Play("FireDie");
                GetComponent<Rigidbody2D>().velocity = new Vector3(0, 0, 0);
                Destroy(gameObject, 0.5f);
                checkGround = true;
                gameObject.layer = LayerMask.NameToLayer("Default");
                gameObject.tag = "Untagged";
            }
        }
    }

    /// <summary>
    /// Draws the ray with Debug.DrawRay, which shows in the Scene view. It returns the
    /// Physics2D.Raycast hit, which tests false when nothing on mask is struck.
    /// </summary>
    static public RaycastHit2D CorgiRayCast(Vector2 rayOriginPoint, Vector2 rayDirection, float rayDistance, LayerMask mask, bool debug, Color color)
    {
        Debug.DrawRay(
            rayOriginPoint,
            rayDirection * rayDistance, color);
        return Physics2D.Raycast(rayOriginPoint, rayDirection, rayDistance, mask);
    }

    public void CheckRayCast()
    {
        // Starting each ray 0.2 behind the centre lets it cover both sides. For example, RayLength
        // 0.5 reaches from 0.2 behind to 0.3 ahead on each axis.
        Vector2 rayLR = new Vector2(transform.position.x - 0.2f, transform.position.y);
        Vector2 rayUD = new Vector2(transform.position.x, transform.position.y - 0.2f);
        RayCheckLR = CorgiRayCast(rayLR, Vector2.right, RayLength, LayerMask, true, Color.yellow);
        RayCheckUD = CorgiRayCast(rayUD, Vector2.up, RayLength, LayerMask, true, Color.yellow);
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag == "Player")
        {
            animator.Play("FireDie");
            GetComponent<Rigidbody2D>().velocity = new Vector3(0, 0, 0);
            Destroy(gameObject, 1f);
        }
    }

}
