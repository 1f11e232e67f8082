using UnityEngine;

/// <summary>
/// The player: stores the move input and runs, crouch-walks, jumps, shoots or spins through its
/// Controller, or climbs a ladder; registers itself as GameManager's Player when it wakes. A
/// positive localScale.x faces right.
/// </summary>
public class MainCharacter : MonoBehaviour
{
    public CharacterBehaviorState BehaviorState { get; protected set; }
    public Controller _controller;
    public GameObject Projectile;
    /// <summary>
    /// Power-up level: 1 or less cannot shoot, 3 spins, others shoot.
    /// </summary>
    public int status = 1;
    public bool JumpEnabled = true;
    public float RunSpeed = 6f;
    public float CrouchSpeed = 3f;
    public float JumpForce = 7f;
    public float ClimbSpeed = 2f;
    public bool TreeColliding;
    public bool PoleColliding;
    public bool TreeTransferColliding;
    public bool LadderNetColliding;
    public bool NeverDie { get; private set; }
    private float _horizontalMove;
    private float _verticalMove;
    private tk2dSpriteAnimator animator;

    void Awake()
    {
        BehaviorState = new CharacterBehaviorState();
        _controller = GetComponent<Controller>();
        animator = GetComponentInChildren<tk2dSpriteAnimator>();
        PersistentSingleton<GameManager>.Instance.Player = this;
    }

    void Update()
    {
        // The stored input keeps driving the body between RunStart calls, so a zero move stands
        // it still.
        if (BehaviorState.CanMoveFreely)
            Move();
    }

    void FixedUpdate()
    {
        // At a ladder an up move starts the climb that Ladder ends.
        if (BehaviorState.LadderColliding && !BehaviorState.LadderClimbing && _verticalMove > 0)
        {
            BehaviorState.LadderClimbing = true;
            BehaviorState.CanMoveFreely = false;
            _controller.CollisionsOff();
        }
        if (BehaviorState.LadderClimbing)
            LadderClimb();
    }

    /// <summary>
    /// Moves the climber up or down at LadderClimbingSpeed, still with no vertical move; coming down
    /// onto the ground ends the climb as Ladder ends it at the top.
    /// </summary>
    private void LadderClimb()
    {
        if (_verticalMove < 0 && _controller.State.IsGrounded)
        {
            BehaviorState.LadderClimbing = false;
            BehaviorState.CanMoveFreely = true;
            BehaviorState.LadderClimbingSpeed = 0f;
            _controller.CollisionsOn();
            return;
        }
        BehaviorState.LadderClimbingSpeed = _verticalMove * ClimbSpeed;
        // The body's next step adds its gravity to this speed: lifting by as much leaves the climb speed alone.
        _controller.SetForce(new Vector2(0, BehaviorState.LadderClimbingSpeed - _controller.Gravity * Time.deltaTime));
    }

    private void Move()
    {
        _controller.SetHorizontalForce(_horizontalMove * (_verticalMove < 0 ? CrouchSpeed : RunSpeed));
    }

    public void SetHorizontalMove(float value)
    {
        _horizontalMove = value;
    }

    public void SetVerticalMove(float value)
    {
        _verticalMove = value;
    }

    /// <summary>
    /// Moves by the stored input, crouch-walking at CrouchSpeed while the vertical move is below 0,
    /// and hands the move to a RollingWood it stands on so the log rolls.
    /// </summary>
    public void RunStart()
    {
        RollingWood wood = _controller.StandingOn != null ? _controller.StandingOn.GetComponent<RollingWood>() : null;
        if (wood != null) wood.SetHorizontalMove(_horizontalMove);
        if (!BehaviorState.CanMoveFreely)
            return;
        Move();
        if (_horizontalMove != 0)
        {
            transform.localScale = new Vector3((_horizontalMove > 0 ? 1 : -1) * Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
        }
        BehaviorState.Running = _horizontalMove != 0;
        Play(_verticalMove < 0 ? "Crouch" : BehaviorState.Running ? "Run" : "Idle");
    }

    public void JumpStart()
    {
        if (!_controller.State.IsGrounded || !JumpEnabled || !BehaviorState.CanJump)
            return;
        // An upward force lifts the body off the ground on the next physics step.
        _controller.SetVerticalForce(JumpForce);
        Play("Jump");
    }

    /// <summary>
    /// Fires a copy of Projectile (a ProjectileB) from here, flying the way the player faces.
    /// </summary>
    public void Shotting()
    {
        if (!BehaviorState.CanShoot)
            return;
        GameObject shot = Instantiate(Projectile, transform.position, Quaternion.identity);
        shot.GetComponent<ProjectileB>().Direction = transform.localScale.x > 0 ? 1 : -1;
        Play("Shot");
    }

    public void Spin()
    {
        Play("Spin");
    }

    public void SetNeverDie(bool value)
    {
        NeverDie = value;
    }

    private void Play(string clip)
    {
        if (animator != null) animator.Play(clip);
    }
}
