using UnityEngine;

/// <summary>
/// Running enemy that comes out of pipes. Its own behaviour is not in this code, only what others
/// read: running (RunReady, RunFast) it kills what it touches, as it does frozen and thrown
/// (FrozenHold). ControllerAnimationE00 plays the clip of its EnemyState.
/// </summary>
public class EnemyE00 : MonoBehaviour
{
    public EnemyState EnemyState { get; protected set; }
    public bool FrozenHold;

    void Awake()
    {
        EnemyState = new EnemyState();
    }
}
