/*
 * Holds one enemy's animation and life-stage flags as separate booleans, so nothing stops several
 * of them being true at once. Initialize is virtual and sets to false only the properties it
 * names.
 */
using UnityEngine;

public class EnemyE16State
{
    public EnemyE16State() { }
    public bool Idle { get; set; }
    public bool Die1 { get; set; }
    public bool Die2 { get; set; }
    public bool Fly { get; set; }
    public bool Sleep { get; set; }
    public bool FullWakeUp { get; set; }
    public bool Spin { get; set; }
    public bool WakeUp { get; set; }
    public bool IdleBullet { get; set; }
    public bool Frozen { get; set; }
    public bool Attack { get; set; }
    public bool DieBurn { get; set; }

	public virtual void Initialize()
	{
        Idle = false;
        Die1 = false;
        Fly = false;
        Sleep = false;
        FullWakeUp = false;
        Spin = false;
        WakeUp = false;
        IdleBullet = false;
		Die2 = false;
        Frozen = false;
        DieBurn = false;
	}
}
