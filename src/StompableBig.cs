using UnityEngine;

/// <summary>
/// Stomp check for a bigger enemy body: the same top and side checks as Stompable2.
/// </summary>
public class StompableBig : Stompable2
{
}
