/*
 * Moves this object toward the player and back, and decides where the run-back stops so that both
 * platforms tip and the guns fire. The approach starts when the player is within 8 units and ends
 * at the checkBoss trigger, which hands control to BO2Attack. BO2Attack later raises startRunBack.
 * Update ends the run-back at a distance chosen from the boss's side and bo2Gun1's bomb type.
 */
using UnityEngine;

public class BO2Gear : MonoBehaviour
{
    public Transform player;
    public Vector2 SpeedX;
    public bool startRunBack;
    public bool checkFire;
    public bool start;
    public BO2Attack bo2Attack;
    float startSpeed;
    public checkBoss checkBoss;
    public float lengthstartFireSmallL;
    public float lengthstartFireSmallR;
    public float lengthstartFireBigL;
    public float lengthstartFireBigR;
    public BO2Gun bo2Gun1;
    public BO2Gun bo2Gun2;
    public BO2Platform bo2PlatformLeft;
    public BO2Platform bo2PlatformRight;
    public checkBomDown checkbomdown;
    public bool checkStart;
    /// <summary>
    /// Set by BO2Attack to -1 or 1. The approach speed is -|startSpeed| times side, so side -1
    /// moves toward +x; the run-back uses the opposite sign.
    /// </summary>
    public float side;
    void Start()
    {
        startSpeed = SpeedX.x;
        player = GameObject.FindGameObjectWithTag("Player").transform;
    }
    void Update()
    {
        // True while this object is at most 8 units right of the player, or anywhere left of them;
        // clearing checkStart stops the test from firing again.
        if (this.transform.position.x - player.position.x <= 8 && checkStart)
        {
            start = true;
            checkStart = false;
        }
        // The round closes once its bombs came down and the platforms are level again (the side
        // re-read): the next approach starts.
        if (checkbomdown.i > 0 && bo2PlatformLeft.x > 1) start = true;
        if (start)
        {
            SpeedX = new Vector2(-Mathf.Abs(startSpeed) * side, 0);
            SpeedRun();
            // Clears the bomb count on each approach frame, so the restart test above needs
            // checkbomdown.i to rise again.
            checkbomdown.i = 0;
        }

        if (startRunBack)
        {
            SpeedX = new Vector2(Mathf.Abs(startSpeed) * side, 0);
            SpeedRun();
        }

        // A dying boss stops both runs. Translate by zero moves nothing; the stop comes from
        // clearing the flags.
        if (bo2Attack.BossStartDie)
        {
            startRunBack = false;
            start = false;
            transform.Translate(Vector2.zero);
        }

        // Eight stop tests for the run-back. checkSide picks the L or R distance,
        // bo2Gun1.checkTypeBom picks small or big, and the sign of SpeedX picks the comparison.
        // Moving left stops once the offset from checkBoss.positionCheckBoss is at or below the
        // distance; moving right stops once it is at or above. Example: with checkSide true, a
        // small bomb, lengthstartFireSmallL -2 and leftward motion, an offset of -2.1 tips both
        // platforms.
        if (startRunBack && bo2Attack.checkSide)
        {
            if (GetComponent<Transform>().position.x - checkBoss.positionCheckBoss <= lengthstartFireSmallL && bo2Gun1.checkTypeBom == true && SpeedX.x <= 0)
            {
                bo2PlatformLeft.check = true;
                bo2PlatformRight.check = true;
                startRunBack = false;
            }
        }

        if (startRunBack && bo2Attack.checkSide)
        {
            if (GetComponent<Transform>().position.x - checkBoss.positionCheckBoss >= lengthstartFireSmallL && bo2Gun1.checkTypeBom == true && SpeedX.x >= 0)
            {
                bo2PlatformLeft.check = true;
                bo2PlatformRight.check = true;
                startRunBack = false;
            }
        }

        if (startRunBack && !bo2Attack.checkSide)
        {
            if (GetComponent<Transform>().position.x - checkBoss.positionCheckBoss >= lengthstartFireSmallR && bo2Gun1.checkTypeBom == true && SpeedX.x >= 0)
            {
                bo2PlatformLeft.check = true;
                bo2PlatformRight.check = true;
                startRunBack = false;
            }
        }

        if (startRunBack && !bo2Attack.checkSide)
        {
            if (GetComponent<Transform>().position.x - checkBoss.positionCheckBoss <= lengthstartFireSmallR && bo2Gun1.checkTypeBom == true && SpeedX.x <= 0)
            {
                bo2PlatformLeft.check = true;
                bo2PlatformRight.check = true;
                startRunBack = false;
            }
        }

        if (startRunBack && bo2Attack.checkSide)
        {
            if (GetComponent<Transform>().position.x - checkBoss.positionCheckBoss >= lengthstartFireBigL && bo2Gun1.checkTypeBom == false && SpeedX.x >= 0)
            {
                bo2PlatformLeft.check = true;
                bo2PlatformRight.check = true;
                startRunBack = false;
            }
        }

        if (startRunBack && bo2Attack.checkSide)
        {
            if (GetComponent<Transform>().position.x - checkBoss.positionCheckBoss <= lengthstartFireBigL && bo2Gun1.checkTypeBom == false && SpeedX.x <= 0)
            {
                bo2PlatformLeft.check = true;
                bo2PlatformRight.check = true;
                startRunBack = false;
            }
        }

        if (startRunBack && !bo2Attack.checkSide)
        {
            if (GetComponent<Transform>().position.x - checkBoss.positionCheckBoss >= lengthstartFireBigR && bo2Gun1.checkTypeBom == false && SpeedX.x >= 0)
            {
                bo2PlatformLeft.check = true;
                bo2PlatformRight.check = true;
                startRunBack = false;
            }
        }

        if (startRunBack && !bo2Attack.checkSide)
        {
            if (GetComponent<Transform>().position.x - checkBoss.positionCheckBoss <= lengthstartFireBigR && bo2Gun1.checkTypeBom == false && SpeedX.x <= 0)
            {
                bo2PlatformLeft.check = true;
                bo2PlatformRight.check = true;
                startRunBack = false;
            }
        }

        // With no run active the speed is zeroed; BO2GearL reads a zero speed as its idle clip.
        if (!start && !startRunBack)
        {
            SpeedX.x = 0;
        }

    }

    public void SpeedRun()
    {
        transform.Translate(SpeedX * Time.deltaTime);
    }

    /// <summary>
    /// Reaching the checkBoss trigger makes BO2Attack store its new anchor, ends the approach and
    /// starts cover up.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag == "checkBoss")
        {
            bo2Attack.checkPosition = true;
            start = false;
            bo2Attack.BossStartCoverUp = true;
        }
    }
}
