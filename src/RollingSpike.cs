/*
 * Moves a rolling spike hazard by probing its surroundings with 2D raycasts and then picking a
 * translation in the physics step. Update fills the hit fields through CheckRayCast and
 * CheckRayCastStop, and FixedUpdate reads those stored hits. From them it chooses speedThrow while
 * nothing is below, speedDown or speedRun while grounded, and the Idle clip when a side or stop
 * ray hits. The hit fields are the state shared between the two callbacks, so FixedUpdate acts on
 * the casts from the most recent Update.
 */
using UnityEngine;

public class RollingSpike : MonoBehaviour
{
    /// <summary>
    /// Each hit converts to true when it struck a collider in LayerMask, and FixedUpdate tests them
    /// only in that boolean form.
    /// </summary>
    public RaycastHit2D rayCheckLeftRight01, rayCheckLeftRight02, rayCheckLeftRight03, rayCheckLeftRight04, rayCheck,
    rayCheckDown01, rayCheckDown02, rayCheckDown03, rayCheckDown04, rayCheckDown05, rayCheckDown06, rayCheckDown07, rayCheckStop;
    public float RayLength, RayLengthDown, RayLengthLeftRight;
    /// <summary>
    /// RollingSpikeParent sets the x parts of speedRun and speedDown. All three are scaled by
    /// Time.deltaTime, which inside FixedUpdate is the fixed step.
    /// </summary>
    public Vector2 speedRun, speedDown, speedThrow;
    tk2dSpriteAnimator animator;
    public LayerMask LayerMask;
    private void Start()
    {
        animator = GetComponent<tk2dSpriteAnimator>();
    }
    void Update()
    {
        CheckRayCast();
        CheckRayCastStop();
    }
    void FixedUpdate()
    {
        // When none of the seven downward rays hits, the spike is airborne and drifts by
        // speedThrow. This branch and the two grounded branches below exclude each other.
        if (!rayCheckDown01 && !rayCheckDown02 && !rayCheckDown03 && !rayCheckDown04 && !rayCheckDown05&& !rayCheckDown06 && !rayCheckDown07)
        {
            transform.Translate(speedThrow * Time.deltaTime);
        }
        // rayCheck is the rightward ray that starts 0.8 left of and 0.5 below the centre. When it
        // hits, a grounded spike moves by speedDown, and only the upper three side rays need to be
        // clear.
        if (rayCheck)
        {
            if (rayCheckDown01 || rayCheckDown02 || rayCheckDown03 || rayCheckDown04 || rayCheckDown05 || rayCheckDown06 || rayCheckDown07)
            {
                if (!rayCheckLeftRight01 && !rayCheckLeftRight02 && !rayCheckLeftRight03)
                {
                    transform.Translate(speedDown * Time.deltaTime);
                  
                }
            }
        }
        // With rayCheck clear, the spike moves by speedRun only if all four side rays are clear.
        // The Run clip is requested on every fixed step while it moves.
        if (!rayCheck)
        {
            if (rayCheckDown01 || rayCheckDown02 || rayCheckDown03 || rayCheckDown04 || rayCheckDown05 || rayCheckDown06 || rayCheckDown07)
            {
                if (!rayCheckLeftRight01 && !rayCheckLeftRight02 && !rayCheckLeftRight03 && !rayCheckLeftRight04)
                {

                        transform.Translate(speedRun * Time.deltaTime);
                        animator.Play("Run");
                    
                }
            }
        }
        // Any side hit or a stop hit plays Idle. Because this comes after the Run branch, Idle
        // wins when rayCheckStop hits in the same step.
        if (rayCheckLeftRight01 || rayCheckLeftRight02 || rayCheckLeftRight03 || rayCheckLeftRight04 || rayCheckStop)
        {
            animator.Play("Idle");
            transform.Translate(Vector2.zero);
        }
        if (rayCheckStop)
        {
            animator.Play("Idle");
            transform.Translate(Vector2.zero);
            // Zeroing speedRun.x makes both branches of CheckRayCastStop skip, so rayCheckStop is
            // no longer recast and keeps its hit, which leaves run and down movement at zero from
            // then on.
            speedRun = new Vector2(0, 0);
            speedDown = new Vector2(0, 0);
        }
    }
    /// <summary>
    /// Draws the ray in the Scene view in the given colour, then returns the first Physics2D hit
    /// within rayDistance on mask.
    /// </summary>
    public static RaycastHit2D CorgiRayCast(Vector2 rayOriginPoint, Vector2 rayDirection, float rayDistance, LayerMask mask, bool debug, Color color)
    {
        Debug.DrawRay(rayOriginPoint, rayDirection * rayDistance, color);
        return Physics2D.Raycast(rayOriginPoint, rayDirection, rayDistance, mask);
    }
    public void CheckRayCast()
    {
        // All origins are offsets from the current centre. The four side rays start 0.6 to the
        // left and cast right by RayLengthLeftRight, so they sweep across the body at heights
        // +0.2, 0, -0.2 and -0.4.
        Vector2 rayLeftTop = new Vector2(transform.position.x - 0.6f, transform.position.y);
        Vector2 rayLeftTopV2 = new Vector2(transform.position.x - 0.6f, transform.position.y + 0.2f);
        Vector2 rayLeftBottom = new Vector2(transform.position.x - 0.6f, transform.position.y - 0.2f);
        Vector2 rayLeftBottomV2 = new Vector2(transform.position.x - 0.6f, transform.position.y - 0.4f);
        Vector2 rayUpMiddle = new Vector2(transform.position.x, transform.position.y);
        Vector2 rayUpLeft = new Vector2(transform.position.x - 0.2f, transform.position.y);
        Vector2 rayUpRight = new Vector2(transform.position.x + 0.2f, transform.position.y);
        Vector2 rayUp = new Vector2(transform.position.x - 0.4f, transform.position.y);
        Vector2 rayUpV2 = new Vector2(transform.position.x + 0.4f, transform.position.y);
        Vector2 rayTopStop = new Vector2(transform.position.x - 0.6f, transform.position.y); 
        Vector2 rayTop = new Vector2(transform.position.x + 0.6f, transform.position.y);
        Vector2 rayRunStop = new Vector2(transform.position.x - 0.8f, transform.position.y - 0.5f); //Ray dừng
        rayCheckLeftRight01 = CorgiRayCast(rayLeftTop, Vector2.right, RayLengthLeftRight, LayerMask, true, Color.yellow);
        rayCheckLeftRight02 = CorgiRayCast(rayLeftTopV2, Vector2.right, RayLengthLeftRight, LayerMask, true, Color.yellow);
        rayCheckLeftRight03 = CorgiRayCast(rayLeftBottom, Vector2.right, RayLengthLeftRight, LayerMask, true, Color.yellow);
        rayCheckLeftRight04 = CorgiRayCast(rayLeftBottomV2, Vector2.right, RayLengthLeftRight, LayerMask, true, Color.yellow);
        // The seven down rays sit at x offsets 0, ±0.2, ±0.4 and ±0.6, and the spike counts as
        // grounded when any one of them hits.
        rayCheckDown01 = CorgiRayCast(rayUpMiddle, Vector2.down, RayLengthDown, LayerMask, true, Color.red);
        rayCheckDown02 = CorgiRayCast(rayUpLeft, Vector2.down, RayLengthDown, LayerMask, true, Color.red);
        rayCheckDown03 = CorgiRayCast(rayUpRight, Vector2.down, RayLengthDown, LayerMask, true, Color.red);
        rayCheckDown04 = CorgiRayCast(rayUp, Vector2.down, RayLengthDown, LayerMask, true, Color.red);
        rayCheckDown05 = CorgiRayCast(rayUpV2, Vector2.down, RayLengthDown, LayerMask, true, Color.red);
        rayCheckDown06 = CorgiRayCast(rayTopStop, Vector2.down, RayLengthDown, LayerMask, true, Color.red);
        rayCheckDown07 = CorgiRayCast(rayTop, Vector2.down, RayLengthDown, LayerMask, true, Color.red);
        rayCheck = CorgiRayCast(rayRunStop, Vector2.right, RayLength, LayerMask, true, Color.blue);
    }
    public void CheckRayCastStop()
    {
        // Only the side the spike rolls toward is probed. Moving right, the ray covers x to x+0.9;
        // moving left, it starts at x-0.9 and casts right back to x. When speedRun.x is zero
        // neither branch runs, and rayCheckStop keeps its last value.
        if (speedRun.x > 0)
        {
            Vector2 rayRight = new Vector2(transform.position.x, transform.position.y - 0.5f);
            rayCheckStop = CorgiRayCast(rayRight, Vector2.right, 0.9f, LayerMask, true, Color.white);
        }
        if (speedRun.x < 0)
        {
            Vector2 rayLeft = new Vector2(transform.position.x - 0.9f, transform.position.y - 0.5f);
            rayCheckStop = CorgiRayCast(rayLeft, Vector2.right, 0.9f, LayerMask, true, Color.white);
        }
    }
    void OnTriggerEnter2D(Collider2D collider)
    {
        // Touching a trigger tagged Disable destroys the spike's whole GameObject.
        if (collider.tag == "Disable")
        {
            Destroy(this.gameObject);
        }
    }
}
