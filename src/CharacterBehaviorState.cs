/// <summary>
/// Bag of flags for the player: what it may do (move, jump, shoot, all true at the start) and what
/// it is touching or doing (ladder, running, frozen).
/// </summary>
public class CharacterBehaviorState
{
    public CharacterBehaviorState()
    {
        CanMoveFreely = true;
        CanJump = true;
        CanShoot = true;
    }
    public bool CanMoveFreely { get; set; }
    public bool CanJump { get; set; }
    public bool CanShoot { get; set; }
    public bool Stop { get; set; }
    public bool Running { get; set; }
    public bool RunFast { get; set; }
    public bool Frozen { get; set; }
    public bool LadderColliding { get; set; }
    public bool LadderClimbing { get; set; }
    public float LadderClimbingSpeed { get; set; }
}
