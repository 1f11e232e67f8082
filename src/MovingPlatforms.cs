using UnityEngine;

/// <summary>
/// Carries what stands on it: bodies standing on this object move along by SpeedMovingPlatforms.
/// </summary>
public class MovingPlatforms : MonoBehaviour
{
    public Vector2 SpeedMovingPlatforms;

    public void SetSpeed(Vector2 speed)
    {
        SpeedMovingPlatforms = speed;
    }
}
