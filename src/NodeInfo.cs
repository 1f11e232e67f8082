using UnityEngine;

/// <summary>
/// On a bonus node of the world map: Node holds the path nodes it links to, the first being the
/// one it is reached from.
/// </summary>
public class NodeInfo : MonoBehaviour
{
    public GameObject[] Node;
}
