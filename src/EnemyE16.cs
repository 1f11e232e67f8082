using UnityEngine;

/// <summary>
/// Enemy E16, the one that fires FireEnemyE16. Its own behaviour is not in this code, only what
/// others read: spinning it kills what it touches, as it does frozen and thrown (FrozenHold).
/// </summary>
public class EnemyE16 : MonoBehaviour
{
    public EnemyE16State EnemyState { get; protected set; }
    public bool FrozenHold;

    void Awake()
    {
        EnemyState = new EnemyE16State();
    }
}
