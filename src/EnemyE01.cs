using UnityEngine;

/// <summary>
/// Sleeping, waking and spinning enemy. Its own behaviour is not in this code, only what others
/// read: spinning it kills what it touches, as it does frozen and thrown (FrozenHold); held asleep
/// (Sleep, holding). ControllerAnimationE01 plays the clip of its EnemyState.
/// </summary>
public class EnemyE01 : MonoBehaviour
{
    public EnemyE16State EnemyState { get; protected set; }
    public bool FrozenHold;
    public bool holding;

    void Awake()
    {
        EnemyState = new EnemyE16State();
    }
}
