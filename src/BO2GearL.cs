using UnityEngine;

/// <summary>
/// Picks the gear clip from the sign of the gear's speed, so a clip runs only while the gear moves
/// that way.
/// </summary>
public class BO2GearL : MonoBehaviour
{
    tk2dSpriteAnimator animator;
    public BO2Gear Gear;
    public string nameClipRight;
    public string nameClipLeft;
    public string nameClipIdle;
    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<tk2dSpriteAnimator>();

    }

    // Update is called once per frame
    void Update()
    {
        if (Gear.SpeedX.x > 0)
        {
            animator.Play(nameClipRight);
        }
        if (Gear.SpeedX.x < 0)
        {
            animator.Play(nameClipLeft);
        }
        if (Gear.SpeedX.x == 0)
        {
            animator.Play(nameClipIdle);
        }
    }
}
