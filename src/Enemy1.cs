using UnityEngine;

/// <summary>
/// Running and spinning enemy. Its own behaviour is not in this code, only what others read:
/// running (RunReady, RunFast) or spinning it kills what it touches, as it does frozen and thrown
/// (FrozenHold); held asleep (Sleep, holding).
/// </summary>
public class Enemy1 : MonoBehaviour
{
    public EnemyState EnemyState { get; protected set; }
    public bool FrozenHold;
    public bool holding;

    void Awake()
    {
        EnemyState = new EnemyState();
    }
}
