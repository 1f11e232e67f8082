/*
 * Tilts this object between angles a and b by stepping x by 0.02 each frame: down while check is
 * set, up once it is cleared. Reaching 0 starts both guns once per lowering.
 */
using UnityEngine;

public class BO2Platform : MonoBehaviour
{

    public float x;
    public bool check;

    public float a;
    public float b;
    public bool startCheckSidePlayer;
    public bool checkForce;
    public BO2Gun bo2gun1;
    public BO2Gun bo2gun2;
    public bool checkGunStart;
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        PlatformRotation();

        if (check)
        {
            if (x <= 0 && !checkGunStart)
            {
                bo2gun1.check = true;
                bo2gun2.check = true;
                checkGunStart = true;
            }
            // Steps are per frame, not per second: from 1, x needs about 50 frames to reach 0. The
            // bands stop x just outside [0, 1], for example near 1.02, which BO2Gear's x > 1 test
            // reads as level.
            if (x <= 1.1 && x >= 0)
            {
                x -= 0.02f;
                checkForce = true;
            }
        }
        else
        {
            checkGunStart = false;
            if (x >= -0.1 && x <= 1)
            {
                x += 0.02f;
                checkForce = false;
                startCheckSidePlayer = true;
            }
        }
    }

    public void PlatformRotation()
    {
        // Mathf.Lerp clamps x to [0, 1], so the small overshoots past either end do not change the
        // angle.
        float angle = Mathf.Lerp(a, b, x);
        GetComponent<Transform>().rotation = Quaternion.Euler(0f, 0f, angle);
    }
}
