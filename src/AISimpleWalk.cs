using UnityEngine;

/// <summary>
/// Walks its enemy through the ControllerEnemy beside it, the way it faces (a positive localScale.x
/// faces left). AvoidFalling turns it back at a ledge; CheckRangerPlayer keeps it still while the
/// player is more than RangerPlayer away in x. A stopped walker leaves the horizontal speed alone.
/// </summary>
public class AISimpleWalk : MonoBehaviour
{
    public bool AvoidFalling = true;
    public bool CheckRangerPlayer = true;
    public float RangerPlayer = 10f;

    private ControllerEnemy _controller;
    private Transform player;
    private float speedRun;

    void Awake()
    {
        _controller = GetComponent<ControllerEnemy>();
    }

    void Start()
    {
        GameObject playerObj = GameObject.FindGameObjectWithTag("Player");
        if (playerObj != null) player = playerObj.transform;
    }

    void Update()
    {
        if (speedRun == 0) return;
        if (CheckRangerPlayer && player != null && Mathf.Abs(player.position.x - transform.position.x) > RangerPlayer)
        {
            _controller.SetHorizontalForce(0);
            return;
        }
        if (AvoidFalling && _controller.State.IsGrounded)
        {
            // One ray down from just past the front edge of the feet: no platform there is a ledge.
            Vector2 ahead = _controller.BottomPosition + new Vector3(Direction() * (Mathf.Abs(_controller.ColliderSize.x) / 2 + 0.05f), 0.1f, 0);
            if (!Physics2D.Raycast(ahead, Vector2.down, 0.5f, _controller.PlatformMask)) Flip();
        }
        _controller.movementDirection = Direction();
        _controller.SetHorizontalForce(Direction() * speedRun);
    }

    float Direction()
    {
        return transform.localScale.x > 0 ? -1 : 1;
    }

    /// <summary>
    /// Sets the walking speed; 0 stops the body at once.
    /// </summary>
    public void SetSpeedRun(float speed)
    {
        speedRun = speed;
        if (speed == 0) _controller.SetHorizontalForce(0);
    }

    public void Flip()
    {
        transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
        _controller.movementDirection = Direction();
    }

    /// <summary>
    /// Launches the body with this speed; the controller's gravity then bends it into an arc.
    /// </summary>
    public void SetSpeedJump(Vector2 speed)
    {
        // The controller turns movementDirection negative by itself, never back.
        if (speed.x > 0) _controller.movementDirection = 1;
        _controller.SetForce(speed);
    }
}
