/*
 * Drives a pushable rolling log. Each Update casts probe rays, then decides from them and from the
 * input passed to SetHorizontalMove whether the log rests or rolls. Rolling sets a horizontal
 * force on _controller and the same speed on movingPlatforms, turns on KillEnemy and plays
 * Rolling; resting zeroes both and plays Idle. Hits on the crate-layer rays can also start
 * rolling, cancel gravity, or drive the log right when rayThungL hits and left when rayThungR
 * hits.
 */
using UnityEngine;
public class RollingWood : MonoBehaviour
{
    /// <summary>
    /// rolling carries over between frames until the resting branch of Check clears it.
    /// </summary>
    private bool idle, rolling, playerOnRolling;
    private float horizontalMove;

    public float Speed;
    public ControllerEnemy _controller;
    public MovingPlatforms movingPlatforms;
    public GameObject KillEnemy;
    public float offSet = 0;
    private GameObject player;
    public float offSetY = 0.3f;
    public float LengthT = 0.8f, SpeedSlope, SpeedIdle;
    private RaycastHit2D rayLeft, rayRight, rayTop, rayTop2, rayTop3, rayThung, rayThungR, rayThungL;
    public float RayLength, RayLengthRL;
    public LayerMask LayerMaskGround, LayerMaskPlayer;
    public LayerMask LayerThung;
    public float offSetT;
    public float LengthThungRL;
    public float offSet2;
    private void Start()
    {
        KillEnemy.SetActive(false);
        player = GameObject.FindGameObjectWithTag("Player");
    }
    void Update()
    {
        CheckRayCast(); Check();
    }
    private void Check()
    {
        // Without a Player object, Check changes nothing, though the rays are still cast.
        if (player == null)
            return;
        bool stopped = false;
        // The log rests when nothing is on top, when the side it is pushed toward is blocked by
        // ground, or when there is no push. It never rests here while rayThung hits.
        if ((!rayTop && !rayTop2 && !rayTop3) ||       //bắt player đi trên vật
        (rayRight && horizontalMove > 0)
        || (rayLeft && horizontalMove < 0) || horizontalMove == 0)
        {
            if (!rayThung)
            {
                KillEnemy.SetActive(false); _controller.SetHorizontalForce(0);//vật ko lăn
                movingPlatforms.SetSpeed(Vector2.zero);
                rolling = false;
                idle = true;
                GetComponentInChildren<tk2dSpriteAnimator>().Play("Idle");
                stopped = true;
            }
        }
        // Rolling starts on a push toward an open side or on any crate-ray hit, unless the
        // player's BehaviorState reports Frozen. A crate hit can set rolling while horizontalMove
        // is zero, and the rolling block then adds no force.
        if (!stopped && ((horizontalMove > 0 && !rayRight) || (horizontalMove < 0 && !rayLeft) ||
        (rayThung || rayThungL || rayThungR))) //bắt player đẩy hoặc thứ đẩy 
        {
            if (!player.GetComponent <MainCharacter>().BehaviorState.Frozen)
            {
                KillEnemy.SetActive(true);
                rolling = true;
                idle = false;
                GetComponentInChildren<tk2dSpriteAnimator>().Play("Rolling");
            }
        }
        if (rolling)
        {
            if (horizontalMove > 0 && !rayRight)  //bắt player đẩy
            {
                _controller.SetHorizontalForce(Speed);
                Vector2 moveSpeed = new Vector2(Speed, 0);
                movingPlatforms.SetSpeed(moveSpeed);
            }
            else if (horizontalMove < 0 && !rayLeft)
            {
                _controller.SetHorizontalForce(-Speed);
                Vector2 moveSpeed = new Vector2(-Speed, 0);
                movingPlatforms.SetSpeed(moveSpeed);
            }
        }
        // While rayThung hits, vertical force and gravity are zeroed so the log gains no downward
        // speed; otherwise gravity is set to -5.
        if (rayThung)
        {
            _controller.SetVerticalForce(0); 
            _controller.Gravity = 0;
        }
        else
        {
            _controller.Gravity = -5; 
        }
        // This runs after the push logic, so it overrides that force. Example: with Speed 3,
        // rayThungL hitting and rayRight clear give a force of +3 and a platform speed of (3, 0).
        if (!rayRight && rayThungL)
        {
            _controller.SetHorizontalForce(Speed);
            Vector2 moveSpeed = new Vector2(Speed, 0);
            movingPlatforms.SetSpeed(moveSpeed);
        }
        else if (!rayLeft && rayThungR)
        {
            _controller.SetHorizontalForce(-Speed);
            Vector2 moveSpeed = new Vector2(-Speed, 0);
            movingPlatforms.SetSpeed(moveSpeed);
        }
    }
    private void CheckRayCast()
    {
        // Origins are offsets from the centre. The ground rays start offSet2 to either side and
        // 0.2 below. The upward rays sit at the centre and at offSet ±0.35. The two upward crate
        // rays start 0.05 inside offSet2 and 0.1 + offSetY below.
        Vector2 rayUp = new Vector2(transform.position.x - offSetT, transform.position.y - offSetY);
        Vector2 rayDown1 = new Vector2(transform.position.x + offSet2, transform.position.y - 0.2f);
        Vector2 rayDown2 = new Vector2(transform.position.x -offSet2, transform.position.y - 0.2f);
        Vector2 rayMiddle = new Vector2(transform.position.x, transform.position.y);
        Vector2 rayRight1 = new Vector2(transform.position.x + 0.35f + offSet, transform.position.y);
        Vector2 rayRight2 = new Vector2(transform.position.x - 0.35f + offSet, transform.position.y);
        // rayThung is a horizontal ray for crates, cast offSetY below centre.
        rayThung = CorgiRayCast(rayUp, Vector2.right, LengthT, LayerThung, true, Color.blue);
        rayLeft = CorgiRayCast(rayDown2, Vector2.left, RayLengthRL, LayerMaskGround, true, Color.red);
        rayRight = CorgiRayCast(rayDown1, Vector2.right, RayLengthRL, LayerMaskGround, true, Color.red);
        rayTop = CorgiRayCast(rayMiddle, Vector2.up, RayLength, LayerMaskPlayer, true, Color.red);
        rayTop2 = CorgiRayCast(rayRight1, Vector2.up, RayLength, LayerMaskPlayer, true, Color.red);
        rayTop3 = CorgiRayCast(rayRight2, Vector2.up, RayLength, LayerMaskPlayer, true, Color.red);
        Vector2 rayThungStopR= new Vector2(transform.position.x+offSet2 - 0.05f, transform.position.y - 0.1f - offSetY);
        Vector2 rayThungStopL= new Vector2(transform.position.x - offSet2 + 0.05f, transform.position.y - 0.1f - offSetY);
        rayThungL = CorgiRayCast(rayThungStopL, Vector2.up, LengthThungRL, LayerThung, true, Color.blue);
        rayThungR = CorgiRayCast(rayThungStopR, Vector2.up, LengthThungRL, LayerThung, true, Color.blue);
        // The object's layer switches between two fixed layers depending on whether any upward ray
        // finds something in LayerMaskPlayer.
        if (rayTop || rayTop2 || rayTop3)
        {
            gameObject.layer = 19;
        }
        else
        {
            gameObject.layer = 28;
        }
    }
    /// <summary>
    /// Same draw-and-cast helper as in RollingSpike; the drawn line matches the cast length.
    /// </summary>
    public static RaycastHit2D CorgiRayCast(Vector2 rayOriginPoint, Vector2 rayDirection, float rayDistance, LayerMask mask, bool debug, Color color)
    {
        Debug.DrawRay(rayOriginPoint, rayDirection * rayDistance, color);
        return Physics2D.Raycast(rayOriginPoint, rayDirection, rayDistance, mask);
    }
    public void SetPlayerOn(bool x)
    {
        playerOnRolling = x;
    }
    /// <summary>
    /// The sign picks the push direction in Check, and zero counts as no push.
    /// </summary>
    public void SetHorizontalMove(float x)
    {
        horizontalMove = x;
    }
}
