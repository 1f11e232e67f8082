using UnityEngine;

/// <summary>
/// Boss B03, which attacks and opens up to hits. Its own behaviour is not in this code:
/// ControllerAnimationB03 plays the clip of its EnemyState.
/// </summary>
public class EnemyBossB03 : MonoBehaviour
{
    public EnemyBossState EnemyState { get; protected set; }

    void Awake()
    {
        EnemyState = new EnemyBossState();
    }
}
