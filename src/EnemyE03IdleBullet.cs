using UnityEngine;

/// <summary>
/// Bullet form of E03. Its own behaviour is not in this code, only what others read: running
/// (RunReady, RunFast) or spinning it kills what it touches, as it does frozen and thrown
/// (FrozenHold).
/// </summary>
public class EnemyE03IdleBullet : MonoBehaviour
{
    public EnemyState EnemyState { get; protected set; }
    public bool FrozenHold;

    void Awake()
    {
        EnemyState = new EnemyState();
    }
}
