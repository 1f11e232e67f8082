/*
 * Independent booleans for EnemyE18's life stages, which can be true together. The virtual
 * Initialize writes false to each of the six.
 */
using UnityEngine;

public class EnemyE18State
{
    public EnemyE18State() { }
    public bool Die1 { get; set; }
    public bool Die2 { get; set; }
    public bool Frozen { get; set; }
    public bool Idle { get; set; }
    public bool Attack { get; set; }
    public bool DieBurn { get; set; }
    public virtual void Initialize()
    {
        Die1 = false;
        Die2 = false;
        Attack = false;
        Idle = false;
        Frozen = false;
        DieBurn = false;
    }
}
