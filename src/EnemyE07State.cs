using UnityEngine;

/// <summary>
/// Flags for the fireball-throwing enemy E07. More than one can be true at once.
/// </summary>
public class EnemyE07State
{
    public EnemyE07State() { }
    public bool Idle { get; set; }
    public bool Frozen { get; set; }
    public bool Throw { get; set; }
    public bool ThrowCancel { get; set; }
    public bool ThrowReady { get; set; }
    public bool DigDown { get; set; }
    public bool DigUp { get; set; }
    public bool Die1 { get; set; }
    public bool Die2 { get; set; }
    public bool DieBurn { get; set; }
    /// <summary>
    /// Resets every flag to false.
    /// </summary>
    public virtual void Initialize()
    {
        Idle = false;
        Frozen = false;
        Throw = false;
        ThrowCancel = false;
        ThrowReady = false;
        DigDown = false;
        DigUp = false;
        Die1 = false;
        Die2 = false;
        DieBurn = false;
    }
}
