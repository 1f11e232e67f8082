using UnityEngine;

/// <summary>
/// Game-wide state: the player, the score and the stomp chain (each stomp in a chain is worth
/// twice PointDemEnemy, which then doubles).
/// </summary>
public class GameManager : PersistentSingleton<GameManager>
{
    public MainCharacter Player { get; set; }
    public int Points;
    public int PointDemEnemy = 100;
    public int demEnemy;

    public void AddPoints(int points)
    {
        Points += points;
    }

    /// <summary>
    /// Saves the key count under "Key", where the world map reads it.
    /// </summary>
    public void SetKeyItem(int key)
    {
        PlayerPrefs.SetInt("Key", key);
    }
}
