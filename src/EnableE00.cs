using UnityEngine;

/// <summary>
/// Marker on the E00 enemy prefab that a Pipe clones: the pipe sets checkenable on the prefab
/// before cloning and turns this behaviour off on the clone.
/// </summary>
public class EnableE00 : MonoBehaviour
{
    public bool checkenable;
}
