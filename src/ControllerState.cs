/// <summary>
/// Bag of collision flags for one body, filled by its controller's ray casts every physics step.
/// </summary>
public class ControllerState
{
    public bool IsCollidingRight { get; set; }
    public bool IsCollidingLeft { get; set; }
    public bool IsCollidingAbove { get; set; }
    public bool IsCollidingBelow { get; set; }
    public bool IsGrounded { get { return IsCollidingBelow; } }
    public bool IsFalling { get; set; }
    public bool Jumping { get; set; }
    public bool WasGroundedLastFrame { get; set; }
    public bool WasTouchingTheCeilingLastFrame { get; set; }
    public bool JustGotGrounded { get; set; }
    public bool OnAMovingPlatform { get; set; }
    public bool SlopeAngleOK { get; set; }
    public float SlopeAngleUp { get; set; }
    public float SlopeAngleDown { get; set; }

    /// <summary>
    /// Clears the step's flags; the two LastFrame flags keep their values, as the controller copies
    /// them just before this and the casts read them after. SlopeAngleOK is true until a wall is hit.
    /// </summary>
    public virtual void Reset()
    {
        IsCollidingRight = false;
        IsCollidingLeft = false;
        IsCollidingAbove = false;
        IsCollidingBelow = false;
        IsFalling = false;
        Jumping = false;
        JustGotGrounded = false;
        OnAMovingPlatform = false;
        SlopeAngleOK = true;
        SlopeAngleUp = 0f;
        SlopeAngleDown = 0f;
    }
}
