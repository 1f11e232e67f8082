using UnityEngine;

/// <summary>
/// On a level node of the world map: its colour flags (Yellow open, Blue played, Red locked), the
/// diamonds won there and NameLevel, the level it loads.
/// </summary>
public class MapLevel : MonoBehaviour
{
    public bool Yellow;
    public bool Blue;
    public bool Red;
    public int numberDiamond;
    public string NameLevel;
}
