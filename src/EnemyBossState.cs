using UnityEngine;

/// <summary>
/// Flags of the bosses B01 (cover and attack) and B03 (attack and hit phases). More than one can be
/// true at once.
/// </summary>
public class EnemyBossState
{
    public bool Idle { get; set; }
    public bool Attack { get; set; }
    public bool AttackIdle1 { get; set; }
    public bool AttackIdle2 { get; set; }
    public bool AttackIdle3 { get; set; }
    public bool AttackIdle4 { get; set; }
    public bool CoverDown { get; set; }
    public bool CoverIdle { get; set; }
    public bool CoverUp { get; set; }
    public bool HitClose { get; set; }
    public bool HitDown { get; set; }
    public bool HitIdle { get; set; }
    public bool HitOpen { get; set; }
    public bool Frozen { get; set; }
    public bool Die { get; set; }
}
