using UnityEngine;

/// <summary>
/// Enemy E02. Its own behaviour is not in this code, only what others read: frozen and thrown
/// (FrozenHold) it kills what it touches.
/// </summary>
public class EnemyE02 : MonoBehaviour
{
    public EnemyE18State EnemyState { get; protected set; }
    public bool FrozenHold;

    void Awake()
    {
        EnemyState = new EnemyE18State();
    }
}
