/*
 * Runs the boss body through a cycle of steps, each switched on by a flag that Update checks every
 * frame: cover up, a left-then-right sweep, idle, hold, cover down, and then a call that lets
 * BO2Gear run back. The BO2Gear trigger starts the cycle by setting checkPosition and
 * BossStartCoverUp. Each step clears its own flag and sets the next one, so most steps last one
 * frame, while Attack and BossIsAttacked repeat until their end test passes. Hits come in through
 * OnTriggerEnter2D, which only sets checkplayerjump.isAttacked. Update turns that into a counted
 * hit and a knock-back, and from a count of 5 it runs BossDie every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BO2Attack : MonoBehaviour
{
    public Vector2 speed;
    public float LengthTransfer;
    /// <summary>
    /// Anchor x for the sweep and the knock-back. It is set in Start and again whenever
    /// checkPosition is raised, which BO2Gear does when it reaches the checkBoss trigger.
    /// </summary>
    float startPosition;
    public float speedStart;
    public bool checkStart;
    public bool checkPosition;
    public bool BossStartCoverUp;
    public bool BossStartIdle;
    public bool BossStartAttack;
    public bool BossStartCoverDown;
    public bool BossStartDie;
    public bool BossStartHold;
    public Transform Mainchar;
    tk2dSpriteAnimator animator;
    public bool checkSide;
    public BO2Gear BossController;
    public BO2Platform bo2platform;
    public checkPlayerJump checkplayerjump;
    public GameObject InsBossDie;
    public GameObject effectBoss2Hold;
    public bool bossIsAttacked;

    public Vector2 speedBackAfterHit;
    /// <summary>
    /// Size of the knock-back speed taken from the inspector vector; BossIsAttacked keeps this size
    /// and only chooses its sign.
    /// </summary>
    float speedBack;
    Vector2 positionBossDie;
    public bool CheckInsBossDie;
    public bool checkBossAttack;
    public bool checkFlyPlayerCollider;
    GameObject BossHold;
    /// <summary>
    /// Copy of checkplayerjump.i taken when Hold starts; WaitForCoverDown compares it later to tell
    /// whether a hit was counted during the hold.
    /// </summary>
    int hitCountAtHold;
    void Start()
    {
        startPosition = transform.position.x;
        speedStart = speed.x;
        animator = GetComponent<tk2dSpriteAnimator>();
        speedBack = speedBackAfterHit.x;
        Mainchar = GameObject.FindGameObjectWithTag("Player").transform;
    }

    // Update is called once per frame
    void Update()
    {
        // Recomputed every frame as a point up to 2.5 units off the boss on each axis;
        // InstantiateBossDie puts all its copies at the value of the current frame.
        positionBossDie = new Vector2(transform.position.x + Random.Range(-2.5f, 2.5f), transform.position.y + Random.Range(-2.5f, 2.5f));

        // A count of 5 or more sets the die step and clears the attack, idle and knock-back steps.
        // Because this test comes before the hit block, at exactly 5 both blocks can run in one
        // frame.
        if (checkplayerjump.i >= 5)
        {
            BossStartDie = true;
            BossStartAttack = false;
            BossStartIdle = false;
            bossIsAttacked = false;
        }
        // Consuming isAttacked here keeps one trigger report from being counted on later frames;
        // checkplayerjump's own box collider is also switched off.
        if (checkplayerjump.isAttacked && checkplayerjump.i <= 5)
        {
            Debug.Log("may chay may lan");
            bossIsAttacked = true;
            BossStartAttack = false;
            BossStartIdle = false;
            checkplayerjump.i += 1;
            checkplayerjump.GetComponent<BoxCollider2D>().enabled = false;
            checkplayerjump.isAttacked = false;
        }


        // Runs while a platform is levelling, since it raises startCheckSidePlayer on each step.
        // side becomes -1 when the boss is left of the player and 1 otherwise; an equal x ends as
        // 1 because the second test wins. BO2Gear multiplies its speeds by side.
        if (bo2platform.startCheckSidePlayer)
        {
            if (GetComponent<Transform>().position.x <= Mainchar.transform.position.x)
            {
                BossController.side = -1;
            }

            if (GetComponent<Transform>().position.x >= Mainchar.transform.position.x)
            {
                BossController.side = 1;
            }
            bo2platform.startCheckSidePlayer = false;
        }

        // checkSide is true when the boss stands at or right of the player; BO2Gear uses it to
        // choose between its L and R fire distances.
        if (GetComponent<Transform>().position.x <= Mainchar.transform.position.x)
        {
            checkSide = false;
        }

        if (GetComponent<Transform>().position.x >= Mainchar.transform.position.x)
        {
            checkSide = true;
        }

        if (checkPosition)
        {
            startPosition = GetComponent<Transform>().position.x;
            checkPosition = false;
        }
        // From cover up until the next hit or cover down, checkFlyPlayerCollider lets
        // OnTriggerEnter2D report "Kill" contacts.
        if (BossStartCoverUp)
        {
            checkFlyPlayerCollider = true;
            CoverUp();
        }

        if (BossStartIdle)
        {

            Idle();
        }

        if (BossStartAttack)
        {
            checkplayerjump.CheckBoxCollider = true;
            Attack();
        }

        if (BossStartCoverDown)
        {
            checkFlyPlayerCollider = false;
            checkplayerjump.CheckBoxCollider = false;
            CoverDown();
        }

        if (BossStartHold)
        {
            Hold();
        }

        // Checked after the step flags, so a knock-back step can share a frame with the step that
        // was active when the hit came in.
        if (bossIsAttacked)
        {
            BossIsAttacked();
        }

        if (BossStartDie)
        {
            BossDie();
        }
    }

    /// <summary>
    /// Records the hit count, shows the hold effect one unit above the boss and switches both
    /// colliders off. WaitForCoverDown decides after 2 s whether this hold ends in cover down;
    /// CoverDown later destroys the effect and turns the colliders back on.
    /// </summary>
    public void Hold()
    {
        BossHold = Instantiate(effectBoss2Hold);
        BossHold.transform.position = new Vector2(transform.position.x, transform.position.y + 1);
        hitCountAtHold = checkplayerjump.i;
        animator.Play("Hit");
        GetComponent<BoxCollider2D>().enabled = false;
        GetComponent<EdgeCollider2D>().enabled = false;
        BossStartHold = false;
        StartCoroutine("WaitForCoverDown");
    }
    /// <summary>
    /// Called every frame while bossIsAttacked holds. The move uses the stored speedBackAfterHit
    /// before its sign is set, so the first frame moves by whatever vector was stored. After that
    /// the sign points toward startPosition: with startPosition 10 and x 9, it is +|speedBack| and
    /// the boss slides right.
    /// </summary>
    public void BossIsAttacked()
    {
        checkFlyPlayerCollider = false;
        Color initial_color = new Color32(255, 255, 255, 255);
        Color flicker_color = new Color32(255, 61, 16, 139);
        float flickerSpeed = .1f;
        int numb = 10;
        StartCoroutine(Flicker(initial_color, flicker_color, flickerSpeed, numb));

        gameObject.layer = 11;
        animator.Play("Hit");
        transform.Translate(speedBackAfterHit * Time.deltaTime);
        if (startPosition > GetComponent<Transform>().position.x)
        {
            speedBackAfterHit = new Vector2(Mathf.Abs(speedBack), 0);
        }
        if (startPosition < GetComponent<Transform>().position.x)
        {
            speedBackAfterHit = new Vector2(-Mathf.Abs(speedBack), 0);
        }
        // This 0.05 band is the only stop test; a step that overshoots further gets its sign
        // flipped above and comes back on the next frame.
        if (Mathf.Abs(startPosition - GetComponent<Transform>().position.x) <= 0.05f)
        {
            transform.Translate(Vector2.zero);
            bossIsAttacked = false;
            BossStartCoverDown = true;
        }
    }

    /// <summary>
    /// Sweep with startPosition 0 and LengthTransfer 3: the boss moves left to -3, turns right,
    /// turns again at +3 and sets checkStart, then hands over to Idle on reaching x ≤ 0 while
    /// moving left. checkBossAttack, raised by CoverDown, makes the first frame of a sweep start
    /// leftward with checkStart cleared, so the return test cannot pass before the right end is
    /// reached.
    /// </summary>
    public void Attack()
    {
        if (checkBossAttack)
        {
            speed = new Vector2(-Mathf.Abs(speedStart), 0);
            checkStart = false;
            checkBossAttack = false;
        }
        GetComponent<EdgeCollider2D>().offset = new Vector2(-0.94f, 0.24f);
        animator.Play("Attack");
        transform.Translate(speed * Time.deltaTime);
        if (startPosition - transform.position.x >= LengthTransfer)
        {
            speed = new Vector2(Mathf.Abs(speedStart), 0);
        }

        if (transform.position.x - startPosition >= LengthTransfer)
        {
            speed = new Vector2(-Mathf.Abs(speedStart), 0);
            checkStart = true;
        }
        if (transform.position.x - startPosition <= 0 && speed.x <= 0 && checkStart)
        {
            BossStartAttack = false;
            BossStartIdle = true;
            checkStart = false;
        }
    }

    /// <summary>
    /// Switches the box collider to the wide 1.43 by 0.21 shape. Attack runs in this same Update,
    /// because its check comes later.
    /// </summary>
    public void CoverUp()
    {
        animator.Play("Cover Up");
        BossStartCoverUp = false;
        BossStartAttack = true;
        GetComponent<BoxCollider2D>().size = new Vector2(1.43f, 0.21f);
        GetComponent<BoxCollider2D>().offset = new Vector2(0.0025f, -0.52f);
        GetComponent<EdgeCollider2D>().offset = new Vector2(-0.94f, 0.24f);
    }

    /// <summary>
    /// Idle lasts one frame: Hold runs in the same Update, since its check comes later.
    /// </summary>
    public void Idle()
    {
        animator.Play("Idle");
        BossStartHold = true;
        BossStartIdle = false;
    }
    /// <summary>
    /// Both the hold path and the knock-back path end here. The colliders are turned back on, the
    /// layer is set to 12 and the narrow collider shape returns. checkBossAttack is armed for the
    /// next sweep, and after 1 s BossStartRunBack sets BO2Gear's startRunBack.
    /// </summary>
    public void CoverDown()
    {
        if (BossHold != null)
        {
            Destroy(BossHold);
        }
        GetComponent<BoxCollider2D>().enabled = true;
        GetComponent<EdgeCollider2D>().enabled = true;
        gameObject.layer = 12;
        animator.Play("Cover Down");
        BossStartCoverDown = false;
        checkBossAttack = true;
        Invoke("BossStartRunBack", 1f);
        GetComponent<BoxCollider2D>().size = new Vector2(0.45f, 0.19f);
        GetComponent<BoxCollider2D>().offset = new Vector2(-0.56f, -0.53f);
        GetComponent<EdgeCollider2D>().offset = new Vector2(-0.92f, 0f);
    }

    /// <summary>
    /// Runs every frame once the die step is set. The block below is gated by CheckInsBossDie,
    /// which the first WaitForBossDie started here clears 3 s later.
    /// </summary>
    public void BossDie()
    {
        animator.Play("Die");
        GetComponent<BoxCollider2D>().enabled = false;
        GetComponent<EdgeCollider2D>().enabled = false;
        UIManager.Instance.SetActiveUIHeart(false);
        if (CheckInsBossDie)
        {
            InstantiateBossDie();

            UIManager.Instance.SetEndLevel(true);

            PersistentSingleton<GameManager>.Instance.Player.SetNeverDie(true);
            Invoke("DelayStateClear", 3);
            PlayerPrefs.SetInt("Boss", 2);
        }
        StartCoroutine("WaitForBossDie");
    }

    /// <summary>
    /// Invoked 3 s after the death block. It turns off the player's jump, shoot and movement
    /// states, zeroes the horizontal force and shows the stage clear UI.
    /// </summary>
    private void DelayStateClear()
    {
        PersistentSingleton<GameManager>.Instance.Player.BehaviorState.CanJump = false;
        PersistentSingleton<GameManager>.Instance.Player.BehaviorState.CanShoot = false;
        PersistentSingleton<GameManager>.Instance.Player.BehaviorState.CanMoveFreely = false;
        PersistentSingleton<GameManager>.Instance.Player.BehaviorState.Stop = false;
        PersistentSingleton<GameManager>.Instance.Player.BehaviorState.Running = false;
        PersistentSingleton<GameManager>.Instance.Player.BehaviorState.RunFast = false;
        PersistentSingleton<GameManager>.Instance.Player.JumpEnabled = false;
        PersistentSingleton<GameManager>.Instance.Player._controller.SetHorizontalForce(0);
        UIManager.Instance.SetActiveStageClear(true);
    }

    public void BossStartRunBack()
    {
        BossController.startRunBack = true;
    }
    /// <summary>
    /// Compares counts rather than flags. If a hit was counted during the 2 s, nothing is set here
    /// and the knock-back path reaches CoverDown instead.
    /// </summary>
    IEnumerator WaitForCoverDown()
    {
        yield return new WaitForSeconds(2f);
        if (hitCountAtHold == checkplayerjump.i)
        {
            BossStartCoverDown = true;
        }

    }

    public void InstantiateBossDie()
    {
        Instantiate(InsBossDie, positionBossDie, Quaternion.identity);
        Instantiate(InsBossDie, positionBossDie, Quaternion.identity);
        Instantiate(InsBossDie, positionBossDie, Quaternion.identity);
        Instantiate(InsBossDie, positionBossDie, Quaternion.identity);
        Instantiate(InsBossDie, positionBossDie, Quaternion.identity);
        Instantiate(InsBossDie, positionBossDie, Quaternion.identity);
        Instantiate(InsBossDie, positionBossDie, Quaternion.identity);
    }

    IEnumerator WaitForBossDie()
    {
        yield return new WaitForSeconds(3f);
        CheckInsBossDie = false;
    }

    /// <summary>
    /// Each loop shows the normal colour and then the flicker colour, each for flickerSpeed.
    /// BossIsAttacked's 10 loops at 0.1 s therefore take 2 s and end on the normal colour. Nothing
    /// happens when there is no child tk2dSprite.
    /// </summary>
    protected virtual IEnumerator Flicker(Color32 initialColor, Color32 flickerColor, float flickerSpeed, int numb)
    {
        if (GetComponentInChildren<tk2dSprite>() != null)
        {
            for (int i = 0; i < numb; i++)
            {
                GetComponentInChildren<tk2dSprite>().color = initialColor;
                yield return new WaitForSeconds(flickerSpeed);
                GetComponentInChildren<tk2dSprite>().color = flickerColor;
                yield return new WaitForSeconds(flickerSpeed);
            }
            GetComponentInChildren<tk2dSprite>().color = initialColor;
        }
    }
    /// <summary>
    /// Only reports the contact; the count and the knock-back happen in Update.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (checkFlyPlayerCollider)
        {
            if (collider.tag == "Kill")
            {
                checkplayerjump.isAttacked = true;
            }
        }
    }
}
