using UnityEngine;

/// <summary>
/// Boss B01, which covers itself and attacks. Its own behaviour is not in this code:
/// ControllerAnimationB01 plays the clip of its EnemyState.
/// </summary>
public class EnemyBossB01 : MonoBehaviour
{
    public EnemyBossState EnemyState { get; protected set; }

    void Awake()
    {
        EnemyState = new EnemyBossState();
    }
}
