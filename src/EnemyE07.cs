using UnityEngine;

/// <summary>
/// Enemy E07, the first form of EnemyE07B. Its own behaviour is not in this code, only what others
/// read: frozen and thrown (FrozenHold) it kills what it touches.
/// </summary>
public class EnemyE07 : MonoBehaviour
{
    public EnemyE07State EnemyState { get; protected set; }
    public bool FrozenHold;

    void Awake()
    {
        EnemyState = new EnemyE07State();
    }
}
