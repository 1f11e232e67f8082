using UnityEngine;

/// <summary>
/// Flags of the running, spinning and sleeping enemies (Enemy1, EnemyE00, EnemyE03IdleBullet). More
/// than one can be true at once.
/// </summary>
public class EnemyState
{
    public bool Idle { get; set; }
    public bool IdleFly { get; set; }
    public bool RunReady { get; set; }
    public bool RunFast { get; set; }
    public bool Spin { get; set; }
    public bool Sleep { get; set; }
    public bool Frozen { get; set; }
    public bool FrozenRun { get; set; }
    public bool Die1 { get; set; }
    public bool Die2 { get; set; }
    public bool DieBurn { get; set; }
}
