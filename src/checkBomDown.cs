using UnityEngine;

/// <summary>
/// Counts the boss's bombs coming down in i; BO2Gear keeps it at 0 during the approach.
/// </summary>
public class checkBomDown : MonoBehaviour
{
    public int i;
}
