using UnityEngine;

/// <summary>
/// The trigger (tagged "checkBoss") where the boss stops; positionCheckBoss is its x.
/// </summary>
public class checkBoss : MonoBehaviour
{
    public float positionCheckBoss;

    void Start()
    {
        positionCheckBoss = transform.position.x;
    }
}
