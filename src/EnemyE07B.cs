/*
 * Runs one enemy that sits idle, winds up, launches a fireball in the direction it faces, and can
 * be frozen, carried and thrown, knocked out, squashed or burned. Each Update runs the side rays,
 * resizes the collider, runs the behaviour step in Check and the three death handlers, then copies
 * the EnemyState flags into public bools. Timed coroutines move the state around the cycle Idle,
 * ThrowReady, Throw, ThrowCancel and back to Idle. OnTriggerEnter2D and FixedUpdate raise the
 * freeze and death flags from collisions and from being released by the player. Private bool
 * latches make per-frame code run one-shot side effects only once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;


public class EnemyE07B : MonoBehaviour
{
    /// the current state of the enemy
    public EnemyE07State EnemyState { get; protected set; }


    /// <summary>
    /// Walker used to turn the enemy around, stop it, and switch off its edge and player checks
    /// while it is carried or dying.
    /// </summary>
    public AISimpleWalk aiSimpleWalk;
    /// <summary>
    /// Movement controller whose gravity, forces, collisions and grounded state this script drives
    /// directly.
    /// </summary>
    public ControllerEnemy _controller;

    /// <summary>
    /// Found by tag in Start. Check compares its x position to decide facing, and FixedUpdate reads
    /// its localScale.x as the throw direction.
    /// </summary>
    private Transform player;
    /// <summary>
    /// Its hit flag triggers the squash death (Die2), hitLeft and hitRight pick the knockback side,
    /// and setTeen is toggled on and off as the state changes.
    /// </summary>
    public Stompable2 stompable;
    /// <summary>
    /// Fireball prefab spawned by Fire. The clone must carry a FireE10 component, because Fire
    /// calls GetComponent&lt;FireE10&gt;() on it without checking.
    /// </summary>
    public GameObject FireE07;

    [Header("TimeWalk")]
    public float TimeThrow;
    /// <summary>
    /// Inspector mirrors of the EnemyState flags, overwritten every Update. Editing them has no
    /// effect on behaviour.
    /// </summary>
    public bool idle;
    public bool frozen;
    public bool throwE07;
    public bool throwCancel;
    public bool throwReady;

    /// <summary>
    /// Latch that lets a stomp be handled by Check only once until WaitForHeath sets it back 0.5 s
    /// later.
    /// </summary>
    private bool check = true;

    /// <summary>
    /// Points awarded once when the Die1 knockout starts.
    /// </summary>
    public int PointsToAdd = 50;
    public float rangerThrow;
    /// <summary>
    /// Makes the ice block spawn and the 6 s thaw timer start once per freeze. WaitForFrozen clears
    /// it.
    /// </summary>
    private bool checkIce;

    /// <summary>
    /// Ice block parented to this enemy. Update destroys it as soon as Frozen is false, and
    /// WaitForFrozen also destroys it.
    /// </summary>
    private GameObject cloneIce;
    public GameObject CubeIce;

    /// <summary>
    /// Sign (+1 or -1) applied to EndValueDie.x for the Die1 jump. The side rays, the stompable hit
    /// side, or the player's facing at release set it.
    /// </summary>
    private float direction;
    /// <summary>
    /// Enabled while frozen and not yet parented, and disabled in every other case.
    /// </summary>
    public GameObject ground;

    /// <summary>
    /// Set once the frozen enemy gains a parent. From then on the frozen branch no longer
    /// re-enables ground or turns gravity off.
    /// </summary>
    private bool checkParent;
    /// <summary>
    /// Set on a sideways release, so Update keeps pushing ThrowForceX each frame the enemy is
    /// airborne.
    /// </summary>
    private bool thrownSideways;
    /// <summary>
    /// Ensures one fireball per Throw phase. It is reset when Idle begins again.
    /// </summary>
    private bool coFire;
    /// <summary>
    /// Ensures WaitOfUp starts once per Idle period. WaitOfUp clears it when the idle time ends.
    /// </summary>
    private bool checkIdle;

    public AudioClip EnemyStomp;

    /// <summary>
    /// Height of the Die1 arc passed to DOJump. EndValueDie gives its x and y offset, and the x
    /// offset is multiplied by direction.
    /// </summary>
    public float HightDie;
    public Vector3 EndValueDie;
    /// <summary>
    /// Kept so Die, which runs every frame while Die1 is set, does not start a new jump while one
    /// is still playing.
    /// </summary>
    private Sequence jumpTween;
    /// <summary>
    /// Latches that award points only once per death type.
    /// </summary>
    private bool checkDie1, checkDie2;
    /// <summary>
    /// SetText is called on this referenced object before it is instantiated above the enemy.
    /// </summary>
    public GameObject textPoint;

    /// <summary>
    /// Hits from the side rays at two heights. RaycastCheckDirection refreshes them every frame.
    /// </summary>
    private RaycastHit2D rayCheckRight1;
    private RaycastHit2D rayCheckLeft1;
    private RaycastHit2D rayCheckRight2;
    private RaycastHit2D rayCheckLeft2;
    public LayerMask LayerMask;
    public float RayLength;

    public GameObject Hiteffect;

    /// <summary>
    /// Enemy last entered by the trigger, checked against each known enemy type.
    /// </summary>
    private GameObject gameObj;
    private bool checkBoom;

    /// <summary>
    /// x is scaled by the player's facing to give the per-frame sideways push. y is the vertical
    /// force on a sideways release.
    /// </summary>
    public Vector2 ThrowForce;
    private float ThrowForceX;
    /// <summary>
    /// Set through SetHold. FixedUpdate consumes it once and clears it, so it works as a release
    /// trigger, not as a held state.
    /// </summary>
    public bool hold;
    /// <summary>
    /// Set on release. The next FixedUpdate that finds the controller grounded ends the freeze and
    /// raises Die1.
    /// </summary>
    private bool checkHoldDown;
    /// <summary>
    /// True from release until landing. Other enemies' states are tested the same way here, so a
    /// thrown frozen EnemyE07B kills another EnemyE07B it touches.
    /// </summary>
    public bool FrozenHold;
    /// <summary>
    /// Vertical force used instead of ThrowForce.y when HoldUp is set at release; no sideways push
    /// follows.
    /// </summary>
    public float ThrowForceUp;
    private bool HoldUp;

    /// <summary>
    /// Latch so the burn effect spawns and the destroy is scheduled only once.
    /// </summary>
    private bool checkBurn;
    public GameObject FireBurn;

    void Start()
    {
        // Layer 12 and the Enemy tag mark a live enemy. Most trigger branches need the Enemy tag,
        // so untagging on death turns them off.
        gameObject.layer = 12;

        gameObject.tag = "Enemy";
        GameObject playerObj = GameObject.FindGameObjectWithTag("Player");
        if (playerObj == null)
        {
            Debug.LogError("Couldn't find an object with tag 'Player'");
            return;
        }
        player = playerObj.transform;
        // Starting in Idle means the first Check starts the 7 s wait before the first throw.
        EnemyState = new EnemyE07State();
        EnemyState.Initialize();
        EnemyState.Idle = true;
    }

    void Update()
    {
        // The sideways push applies only while airborne. Once grounded after a release,
        // FixedUpdate ends the throw with Die1.
        if (thrownSideways && !_controller.State.IsGrounded)
        {
            _controller.AddHorizontalForce(ThrowForceX);
        }

        // Falling below y = -10 removes the enemy outright.
        if (transform.position.y < -10)
        {
            Destroy(gameObject);
        }
        // Order matters. Rays set direction before the death handlers use it, and Check may raise
        // Die2 or Frozen that the handlers act on in the same frame.
        RaycastCheckDirection();
        CheckBox();
        Check();
        Die();
        Die2();
        DieBurn();

        idle = EnemyState.Idle;
        frozen = EnemyState.Frozen;
        throwE07 = EnemyState.Throw;
        throwCancel = EnemyState.ThrowCancel;
        throwReady = EnemyState.ThrowReady;

        // Frozen
        if (EnemyState.Frozen)
        {
            // While frozen the enemy uses layer 10 and setTeen(false) every frame, overriding what
            // the Idle branch of Check set.
            gameObject.layer = 10;
            stompable.setTeen(false);
            // Until something parents the enemy, it keeps ground active and physics held with
            // gravity off and the body kinematic.
            if (!checkParent)
            {
                ground.SetActive(true);
                TurnOffGravity();
                ground.SetActive(true);
            }
            // A parent means the player has picked it up. Ground goes off for good and the walker
            // stops avoiding edges and checking for the player.
            if (gameObject.transform.parent != null)
            {
                ground.SetActive(false);
                checkParent = true;
                aiSimpleWalk.AvoidFalling = false;
                aiSimpleWalk.CheckRangerPlayer = false;
            }
        }
        else
        {
            // The Idle phase and the death states keep the layer set by their own code. Only the
            // walking and throwing phases are restored to layer 12 and setTeen(true).
            TurnOnGravity();
            if (!EnemyState.Idle && !EnemyState.Die1 && !EnemyState.Die2 && !EnemyState.DieBurn)
            {
                {
                    gameObject.layer = 12;
                    stompable.setTeen(true);
                }
            }
            TurnOnGravity();
            ground.SetActive(false);
        }

        // Stompable
        if (stompable.hit)
        {
            // Die2 is raised here as well as in Check. Only Check plays the stomp sound, which the
            // check latch guards.
            EnemyState.Die2 = true;
        }

        // Ice delete
        if (!EnemyState.Frozen && cloneIce != null) Destroy(cloneIce);
    }

    /// <summary>
    /// Started by name string, so the method name has to match the string passed to StartCoroutine.
    /// </summary>
    IEnumerator WaitForHeath()
    {
        yield return new WaitForSeconds(0.5f);
        check = true;
    }

    void Check()
    {
        // A dying enemy no longer turns, throws or freezes.
        if (EnemyState.Die1 || EnemyState.Die2 || EnemyState.DieBurn)
        {
            return;
        }
        if (stompable.hit && check)
        {
            check = false;
            StartCoroutine("WaitForHeath");
            EnemyState.Die2 = true;

            if (EnemyStomp != null)
            {
                PersistentSingleton<SoundsManager>.Instance.PlaySound(EnemyStomp, transform.position);
            }
        }
        // Turn
        if (transform.position.x < player.position.x && transform.localScale.x > 0)
        {
            aiSimpleWalk.Flip();
        }
        if (transform.position.x > player.position.x && transform.localScale.x < 0)
        {
            aiSimpleWalk.Flip();
        }

        // Fire
        if (EnemyState.Idle && !checkIdle)
        {
            gameObject.layer = 10;
            stompable.setTeen(false);
            checkIdle = true;
            coFire = false;
            StartCoroutine("WaitOfUp");
        }

        // Frozen
        if (EnemyState.Frozen)
        {
            // Freezing is ignored once a knockout or squash has begun.
            if (EnemyState.Die1 || EnemyState.Die2)
            {
                return;
            }

            // Clears the phase flags so the throw cycle stops while frozen. WaitForFrozen later
            // puts the enemy back into Idle.
            EnemyState.Throw = false;
            EnemyState.Idle = false;
            EnemyState.DigDown = false;
            EnemyState.DigUp = false;
            // Once per freeze, stop walking, cancel vertical motion, attach the ice block and
            // start the 6 s thaw.
            if (!checkIce)
            {
                aiSimpleWalk.SetSpeedRun(0);
                _controller.SetVerticalForce(0);

                Invoke("Ice", 0);
                checkIce = true;
                StartCoroutine("WaitForFrozen");
            }
        }

        if (EnemyState.ThrowReady)
        {
            if (!stompable.hit)    StartCoroutine("WaitForThrowReady");
        }

        if (EnemyState.Throw)
        {
            if (!stompable.hit) StartCoroutine("WaitForThrow");
            // coFire keeps Fire to a single call even though this branch runs every frame of the
            // Throw phase.
            if (!coFire)
            {
                coFire = true;
                Invoke("Fire", 0);
            }
        }

        if (EnemyState.ThrowCancel)
        {
            if (!stompable.hit) StartCoroutine("WaitForThrowCancel");
        }
    }

    /// <summary>
    /// After 0.49 s the cycle returns to Idle, which lets Check's Idle branch start the next 7 s
    /// wait.
    /// </summary>
    IEnumerator WaitForThrowCancel()
    {
        yield return new WaitForSeconds(0.49f);
        EnemyState.ThrowCancel = false;
        EnemyState.Idle = true;
    }

    /// <summary>
    /// The Throw phase lasts 0.7 s before the cancel animation phase.
    /// </summary>
    IEnumerator WaitForThrow()
    {
        yield return new WaitForSeconds(0.7f);
        EnemyState.Throw = false;
        EnemyState.ThrowCancel = true;
    }

    /// <summary>
    /// The wind-up lasts 0.49 s before Throw, which fires.
    /// </summary>
    IEnumerator WaitForThrowReady()
    {
        yield return new WaitForSeconds(0.49f);
        EnemyState.ThrowReady = false;
        EnemyState.Throw = true;
    }
    /// <summary>
    /// Idle lasts 7 s. It then moves to ThrowReady and clears checkIdle so the next Idle can start
    /// a new wait.
    /// </summary>
    IEnumerator WaitOfUp()
    {
        yield return new WaitForSeconds(7f);
        EnemyState.Idle = false;
        EnemyState.ThrowReady = true;
        checkIdle = false;
    }

    public void Fire()
    {
        // Spawns 1.55 units above the pivot, about the top of the standing collider.
        Vector2 FirePos = new Vector2(transform.position.x, transform.position.y + 1.55f);

        GameObject fireball = Instantiate(FireE07, FirePos, Quaternion.identity);
        // Passes the sign of localScale.x as the fireball's direction, and passes 10 to
        // SetTimeDestroy.
        fireball.GetComponent<FireE10>().SetDirection(transform.localScale.x);
        fireball.GetComponent<FireE10>().SetTimeDestroy(10);
    }

    public void Ice()
    {
        // Position is set after parenting so the block sits 0.75 units above the pivot in world
        // space while moving with the enemy.
        cloneIce = Instantiate(CubeIce, transform.position, Quaternion.identity);

        Vector3 posIce = new Vector3(transform.position.x, transform.position.y + 0.75f, transform.position.z);
        cloneIce.transform.SetParent(transform);
        cloneIce.transform.position = posIce;
    }

    /// <summary>
    /// After 6 s the enemy thaws straight into Idle, which restarts the throw cycle. It also gets
    /// back the Enemy tag, the ice block is removed and checkIce is re-armed.
    /// </summary>
    IEnumerator WaitForFrozen()
    {
        yield return new WaitForSeconds(6);
        gameObject.tag = "Enemy";
        EnemyState.Frozen = false;
        EnemyState.Idle = true;
        DestroyObject(cloneIce);
        checkIce = false;
    }

    void Die()
    {
        if (EnemyState.Die1)
        {
            // Layer 0 and the Untagged tag are set every frame while Die1 holds, so trigger
            // branches that need the Enemy tag stop reacting.
            gameObject.layer = 0;

            if (!checkDie1)
            {
                // Points and the floating text happen once, even though Die runs every frame.
                checkDie1 = true;
                // add point
                PersistentSingleton<GameManager>.Instance.AddPoints(PointsToAdd);
                textPoint.GetComponent<MoveText>().SetText(PointsToAdd);
                Vector3 textPos = new Vector3(transform.position.x, transform.position.y + 0.8f, transform.position.z);
                Instantiate(textPoint, textPos, Quaternion.identity);
            }

            gameObject.tag = "Untagged";

            stompable.setTeen(false);

            aiSimpleWalk.AvoidFalling = false;

            EnemyState.Throw = false;
            EnemyState.Idle = false;

            // Collisions are switched off so the death arc is not stopped by the ground or walls.
            _controller.CollisionsOff();
            // For example, direction -1, EndValueDie (3, 2) and position (10, 0) give a target of
            // (7, 2, 0). z is always forced to 0.
            Vector3 jumpTarget = new Vector3(transform.position.x + direction * EndValueDie.x, transform.position.y + EndValueDie.y, 0);
            if (jumpTween == null || !jumpTween.IsPlaying())
            {
                jumpTween = transform.DOJump(jumpTarget, HightDie, 1, 2f);
            }

            // Destroys the object after 2 s, the same length as the jump tween.
            StartCoroutine("WaitForDie");
        }
    }
    IEnumerator WaitForDie()
    {
        yield return new WaitForSeconds(2);
        Destroy(gameObject);
    }

    /// <summary>
    /// Casts one ray left and one right at heights 0.15 and 0.55. A left hit sets direction 1 and a
    /// right hit sets -1. Right is checked last, so it wins when both hit. With no hit, direction
    /// keeps its old value.
    /// </summary>
    void RaycastCheckDirection()
    {
        Vector2 raycastOriginsend1 = new Vector2(transform.position.x, transform.position.y + 0.15f);
        Vector2 raycastOriginsend2 = new Vector2(transform.position.x, transform.position.y + 0.55f);
        rayCheckRight1 = CorgiRayCast(raycastOriginsend1, Vector2.right, RayLength, LayerMask, true, Color.yellow);
        // Duong bien trai
        rayCheckLeft1 = CorgiRayCast(raycastOriginsend1, Vector2.left, RayLength, LayerMask, true, Color.yellow);
        rayCheckRight2 = CorgiRayCast(raycastOriginsend2, Vector2.right, RayLength, LayerMask, true, Color.yellow);
        // Duong bien trai
        rayCheckLeft2 = CorgiRayCast(raycastOriginsend2, Vector2.left, RayLength, LayerMask, true, Color.yellow);

        if (rayCheckLeft1 || rayCheckLeft2)
        {
            direction = 1;
        }
        if (rayCheckRight1 || rayCheckRight2)
        {
            direction = -1;
        }
    }
    /// <summary>
    /// Draws the ray in the Scene view and returns the Physics2D hit. It is tested as a bool by
    /// callers, which is true when a collider was hit.
    /// </summary>
    public static RaycastHit2D CorgiRayCast(Vector2 rayOriginPoint, Vector2 rayDirection, float rayDistance, LayerMask mask, bool debug, Color color)
    {
        Debug.DrawRay(rayOriginPoint, rayDirection * rayDistance, color);
        return Physics2D.Raycast(rayOriginPoint, rayDirection, rayDistance, mask);
    }

    /// <summary>
    /// Spawns the hit effect 0.2 units above the pivot and removes it after 0.5 s.
    /// </summary>
    void HitDie()
    {
        Vector2 effectPos = new Vector2(transform.position.x, transform.position.y + 0.2f);
        GameObject hitObj = Instantiate(Hiteffect, effectPos, Quaternion.identity);
        if (hitObj != null)
        {
            Destroy(hitObj, 0.5f);
        }
    }

    /// <summary>
    /// Each known enemy type has its own lethal states. Touching it in one of them raises Die1,
    /// with the knockback side taken from stompable's hitLeft (+1) or hitRight (-1). Otherwise,
    /// touching it with a side hit only turns this enemy around.
    /// </summary>
    public void OnTriggerEnter2D(Collider2D collider2D)
    {
        if (collider2D.tag == "Enemy" && gameObject.tag == "Enemy")
        {
            gameObj = collider2D.gameObject;
            // Enemy hit Enemy1
            if (gameObj.GetComponent<Enemy1>() != null)
            {
                // Enemy1 kills while running fast, getting ready to run, spinning, or frozen and
                // thrown.
                if (collider2D.tag == "Enemy" &&
                (gameObj.GetComponent<Enemy1>().EnemyState.RunFast || gameObj.GetComponent<Enemy1>().EnemyState.RunReady ||
                gameObj.GetComponent<Enemy1>().EnemyState.Spin || (gameObj.GetComponent<Enemy1>().EnemyState.Frozen && gameObj.GetComponent<Enemy1>().FrozenHold)))
                {
                    EnemyState.Die1 = true;
                    HitDie();
                    if (stompable.hitLeft)
                    {
                        direction = 1;
                        Debug.Log("left");
                    }
                    if (stompable.hitRight)
                    {
                        direction = -1;
                    }
                }
                else if (stompable.hitLeft || stompable.hitRight)
                {
                    aiSimpleWalk.Flip();
                }
            }

            // EnemyE03IdleBullet
            if (gameObj.GetComponent<EnemyE03IdleBullet>() != null)
            {
                // EnemyE03IdleBullet has the same four lethal states as Enemy1.
                if (collider2D.tag == "Enemy" &&
                (gameObj.GetComponent<EnemyE03IdleBullet>().EnemyState.RunFast || gameObj.GetComponent<EnemyE03IdleBullet>().EnemyState.RunReady ||
                gameObj.GetComponent<EnemyE03IdleBullet>().EnemyState.Spin ||
                (gameObj.GetComponent<EnemyE03IdleBullet>().EnemyState.Frozen && gameObj.GetComponent<EnemyE03IdleBullet>().FrozenHold)))
                {
                    EnemyState.Die1 = true;
                    HitDie();
                    if (stompable.hitLeft)
                    {
                        direction = 1;
                        Debug.Log("left");
                    }
                    if (stompable.hitRight)
                    {
                        direction = -1;
                    }
                }
                else if (stompable.hitLeft || stompable.hitRight)
                {
                    aiSimpleWalk.Flip();
                }
            }

            // Enemy hit Enemy0
            if (gameObj.GetComponent<EnemyE00>() != null)
            {
                // EnemyE00 kills while running fast, getting ready to run, or frozen and thrown,
                // but not while spinning.
                if (collider2D.tag == "Enemy" &&
           (gameObj.GetComponent<EnemyE00>().EnemyState.RunFast || gameObj.GetComponent<EnemyE00>().EnemyState.RunReady ||
            (gameObj.GetComponent<EnemyE00>().EnemyState.Frozen && gameObj.GetComponent<EnemyE00>().FrozenHold)))
                {
                    EnemyState.Die1 = true;
                    HitDie();
                    if (stompable.hitLeft)
                    {
                        direction = 1;
                        Debug.Log("left");
                    }
                    if (stompable.hitRight)
                    {
                        direction = -1;
                    }
                }
                else if (stompable.hitLeft || stompable.hitRight)
                {
                    aiSimpleWalk.Flip();
                }
            }

            // Enemy hit EnemyE01
            if (gameObj.GetComponent<EnemyE01>() != null)
            {
                // EnemyE01 kills only while spinning or while frozen and thrown.
                if (collider2D.tag == "Enemy" &&
              (gameObj.GetComponent<EnemyE01>().EnemyState.Spin ||
              (gameObj.GetComponent<EnemyE01>().EnemyState.Frozen && gameObj.GetComponent<EnemyE01>().FrozenHold)))
                {
                    EnemyState.Die1 = true;
                    HitDie();
                    if (stompable.hitLeft)
                    {
                        direction = 1;
                        Debug.Log("left");
                    }
                    if (stompable.hitRight)
                    {
                        direction = -1;
                    }
                }
                else if (stompable.hitLeft || stompable.hitRight)
                {
                    aiSimpleWalk.Flip();
                }
            }

            // Enemy hit EnemyE01IdleBullet
            if (gameObj.GetComponent<EnemyE01IdleBullet>() != null)
            {
                if (collider2D.tag == "Enemy" &&
              (gameObj.GetComponent<EnemyE01IdleBullet>().EnemyState.Spin ||
              (gameObj.GetComponent<EnemyE01IdleBullet>().EnemyState.Frozen && gameObj.GetComponent<EnemyE01IdleBullet>().FrozenHold)))
                {
                    EnemyState.Die1 = true;
                    HitDie();
                    if (stompable.hitLeft)
                    {
                        direction = 1;
                        Debug.Log("left");
                    }
                    if (stompable.hitRight)
                    {
                        direction = -1;
                    }
                }
                else if (stompable.hitLeft || stompable.hitRight)
                {
                    aiSimpleWalk.Flip();
                }
            }

            // Enemy hit EnemyE16 
            if (gameObj.GetComponent<EnemyE16>() != null)
            {
                if (collider2D.tag == "Enemy" &&
              (gameObj.GetComponent<EnemyE16>().EnemyState.Spin ||
              (gameObj.GetComponent<EnemyE16>().EnemyState.Frozen && gameObj.GetComponent<EnemyE16>().FrozenHold)))
                {
                    EnemyState.Die1 = true;
                    HitDie();
                    if (stompable.hitLeft)
                    {
                        direction = 1;
                    }
                    if (stompable.hitRight)
                    {
                        direction = -1;
                    }
                }
                else if (stompable.hitLeft || stompable.hitRight)
                {
                    aiSimpleWalk.Flip();
                }
            }

            // Enemy hit EnemyE16IdleBullet
            if (gameObj.GetComponent<EnemyE16IdleBullet>() != null)
            {
                if (collider2D.tag == "Enemy" &&
              (gameObj.GetComponent<EnemyE16IdleBullet>().EnemyState.Spin ||
              (gameObj.GetComponent<EnemyE16IdleBullet>().EnemyState.Frozen && gameObj.GetComponent<EnemyE16IdleBullet>().FrozenHold)))
                {
                    EnemyState.Die1 = true;
                    HitDie();
                    if (stompable.hitLeft)
                    {
                        direction = 1;
                    }
                    if (stompable.hitRight)
                    {
                        direction = -1;
                    }
                }
                else if (stompable.hitLeft || stompable.hitRight)
                {
                    aiSimpleWalk.Flip();
                }
            }

            // Enemy hit EnemyE02
            if (gameObj.GetComponent<EnemyE02>() != null)
            {
                // From here on, each type kills only when it is frozen and has been thrown
                // (FrozenHold).
                if (collider2D.tag == "Enemy" && gameObj.GetComponent<EnemyE02>().EnemyState.Frozen && gameObj.GetComponent<EnemyE02>().FrozenHold)
                {
                    EnemyState.Die1 = true;
                    HitDie();
                    if (stompable.hitLeft)
                    {
                        direction = 1;
                    }
                    if (stompable.hitRight)
                    {
                        direction = -1;
                    }
                }
                else if (stompable.hitLeft || stompable.hitRight)
                {
                    aiSimpleWalk.Flip();
                }
            }

            // Enemy hit EnemyE02IdleBullet
            if (gameObj.GetComponent<EnemyE02IdleBullet>() != null)
            {
                if (collider2D.tag == "Enemy" && gameObj.GetComponent<EnemyE02IdleBullet>().EnemyState.Frozen && gameObj.GetComponent<EnemyE02IdleBullet>().FrozenHold)
                {
                    EnemyState.Die1 = true;
                    HitDie();
                    if (stompable.hitLeft)
                    {
                        direction = 1;
                    }
                    if (stompable.hitRight)
                    {
                        direction = -1;
                    }
                }
                else if (stompable.hitLeft || stompable.hitRight)
                {
                    aiSimpleWalk.Flip();
                }
            }

            // Enemy hit EnemyE04
            if (gameObj.GetComponent<EnemyE04>() != null)
            {
                if (collider2D.tag == "Enemy" && gameObj.GetComponent<EnemyE04>().EnemyState.Frozen && gameObj.GetComponent<EnemyE04>().FrozenHold)
                {
                    EnemyState.Die1 = true;
                    HitDie();
                    if (stompable.hitLeft)
                    {
                        direction = 1;
                    }
                    if (stompable.hitRight)
                    {
                        direction = -1;
                    }
                }
                else if (stompable.hitLeft || stompable.hitRight)
                {
                    aiSimpleWalk.Flip();
                }
            }

            // Enemy hit EnemyE07
            if (gameObj.GetComponent<EnemyE07>() != null)
            {
                if (collider2D.tag == "Enemy" && gameObj.GetComponent<EnemyE07>().EnemyState.Frozen && gameObj.GetComponent<EnemyE07>().FrozenHold)
                {
                    EnemyState.Die1 = true;
                    HitDie();
                    if (stompable.hitLeft)
                    {
                        direction = 1;
                    }
                    if (stompable.hitRight)
                    {
                        direction = -1;
                    }
                }
                else if (stompable.hitLeft || stompable.hitRight)
                {
                    aiSimpleWalk.Flip();
                }
            }

            // Enemy hit EnemyE07B
            if (gameObj.GetComponent<EnemyE07B>() != null)
            {
                // Covers another instance of this same class thrown while frozen.
                if (collider2D.tag == "Enemy" && gameObj.GetComponent<EnemyE07B>().EnemyState.Frozen && gameObj.GetComponent<EnemyE07B>().FrozenHold)
                {
                    EnemyState.Die1 = true;
                    HitDie();
                    if (stompable.hitLeft)
                    {
                        direction = 1;
                    }
                    if (stompable.hitRight)
                    {
                        direction = -1;
                    }
                }
                else if (stompable.hitLeft || stompable.hitRight)
                {
                    aiSimpleWalk.Flip();
                }
            }

            // Enemy hit EnemyE10
            if (gameObj.GetComponent<EnemyE10>() != null)
            {
                if (collider2D.tag == "Enemy" && gameObj.GetComponent<EnemyE10>().EnemyState.Frozen && gameObj.GetComponent<EnemyE10>().FrozenHold)
                {
                    EnemyState.Die1 = true;
                    HitDie();
                    if (stompable.hitLeft)
                    {
                        direction = 1;
                    }
                    if (stompable.hitRight)
                    {
                        direction = -1;
                    }
                }
                else if (stompable.hitLeft || stompable.hitRight)
                {
                    aiSimpleWalk.Flip();
                }
            }

            // Enemy hit EnemyE11
            if (gameObj.GetComponent<EnemyE11>() != null)
            {
                if (collider2D.tag == "Enemy" && gameObj.GetComponent<EnemyE11>().EnemyState.Frozen && gameObj.GetComponent<EnemyE11>().FrozenHold)
                {
                    EnemyState.Die1 = true;
                    HitDie();
                    if (stompable.hitLeft)
                    {
                        direction = 1;
                    }
                    if (stompable.hitRight)
                    {
                        direction = -1;
                    }
                }
                else if (stompable.hitLeft || stompable.hitRight)
                {
                    aiSimpleWalk.Flip();
                }
            }

            // Enemy hit EnemyE12
            if (gameObj.GetComponent<EnemyE12>() != null)
            {
                if (collider2D.tag == "Enemy" && gameObj.GetComponent<EnemyE12>().EnemyState.Frozen && gameObj.GetComponent<EnemyE12>().FrozenHold)
                {
                    EnemyState.Die1 = true;
                    HitDie();
                    if (stompable.hitLeft)
                    {
                        direction = 1;
                    }
                    if (stompable.hitRight)
                    {
                        direction = -1;
                    }
                }
                else if (stompable.hitLeft || stompable.hitRight)
                {
                    aiSimpleWalk.Flip();
                }
            }

            // Enemy hit EnemyE13
            if (gameObj.GetComponent<EnemyE13>() != null)
            {
                if (collider2D.tag == "Enemy" && gameObj.GetComponent<EnemyE13>().EnemyState.Frozen && gameObj.GetComponent<EnemyE13>().FrozenHold)
                {
                    EnemyState.Die1 = true;
                    HitDie();
                    if (stompable.hitLeft)
                    {
                        direction = 1;
                    }
                    if (stompable.hitRight)
                    {
                        direction = -1;
                    }
                }
                else if (stompable.hitLeft || stompable.hitRight)
                {
                    aiSimpleWalk.Flip();
                }
            }

            // Enemy hit EnemyE14
            if (gameObj.GetComponent<EnemyE14>() != null)
            {
                if (collider2D.tag == "Enemy" && gameObj.GetComponent<EnemyE14>().EnemyState.Frozen && gameObj.GetComponent<EnemyE14>().FrozenHold)
                {
                    EnemyState.Die1 = true;
                    HitDie();
                    if (stompable.hitLeft)
                    {
                        direction = 1;
                    }
                    if (stompable.hitRight)
                    {
                        direction = -1;
                    }
                }
                else if (stompable.hitLeft || stompable.hitRight)
                {
                    aiSimpleWalk.Flip();
                }
            }

            // Enemy hit EnemyE15
            if (gameObj.GetComponent<EnemyE15>() != null)
            {
                if (collider2D.tag == "Enemy" && gameObj.GetComponent<EnemyE15>().EnemyState.Frozen && gameObj.GetComponent<EnemyE15>().FrozenHold)
                {
                    EnemyState.Die1 = true;
                    HitDie();
                    if (stompable.hitLeft)
                    {
                        direction = 1;
                    }
                    if (stompable.hitRight)
                    {
                        direction = -1;
                    }
                }
                else if (stompable.hitLeft || stompable.hitRight)
                {
                    aiSimpleWalk.Flip();
                }
            }
        }

        // The projectile must carry ProjectileB. Its NameProjectile value picks between fire and
        // ice.
        if (collider2D.tag == "ProjectileMain" && gameObject.tag == "Enemy")
        {
            // Enemy hit fire
            if (collider2D.GetComponent<ProjectileB>().NameProjectile == "Fire")
            {
                // An idle enemy is immune to fire.
                if (!EnemyState.Idle)
                {
                    EnemyState.Die1 = true;
                    HitDie();
                }
            }
            // player hit ice
            if (collider2D.GetComponent<ProjectileB>().NameProjectile == "Ice")
            {
                // Ice freezes only an enemy that is neither already frozen nor idle.
                if (!EnemyState.Frozen)
                {
                    if (!EnemyState.Idle)
                    {
                        EnemyState.Frozen = true;
                    }
                }
            }
        }

        // Enemy hit Round of enemy mouth
        if (collider2D.tag == "Kill" && gameObject.tag == "Enemy")
        {
            // Kill, KillAll and BrickUp triggers raise the knockout death with a hit effect.
            EnemyState.Die1 = true;
            HitDie();
        }

        if (collider2D.tag == "KillAll" || collider2D.tag == "BrickUp")
        {
            if (gameObject.tag == "Enemy")
            {
                EnemyState.Die1 = true;
                HitDie();
            }
        }

        // Enemy hit BrickThung
        if (collider2D.tag == "Thung" && !EnemyState.Idle && gameObject.tag == "Enemy")
        {
            // Thung squashes (Die2) instead of knocking out, and only when not idle.
            EnemyState.Die2 = true;
        }

        // Enemy hit Boom
        if (collider2D.tag == "Boom" && gameObject.tag == "Enemy")
        {
            // Boom raises Die1 without spawning the hit effect.
            checkBoom = true;
            EnemyState.Die1 = true;
        }

        // Quai di vao vung disable thi disable luon (VD: khu vuc khuat)
        if (collider2D.tag == "Disable" && gameObject.tag == "Enemy")
        {
            // Destroys at once, with no death animation.
            Destroy(gameObject);
        }

        // Lava
        if (collider2D.tag == "Lava")
        {
            // Lava needs no Enemy tag, so it also burns an enemy that is already dying.
            EnemyState.DieBurn = true;
        }
    }

    // Check box
    public void CheckBox()
    {
        // Width stays 0.8 and offset.x is kept. Idle: 0.8 × 0.8 at offset y 0.35, so the box spans
        // y -0.05 to 0.75. Otherwise: 0.8 × 1.4 at 0.68, spanning -0.02 to 1.38.
        var newsize = GetComponent<BoxCollider2D>().size;
        var newOffSet = GetComponent<BoxCollider2D>().offset;
        if (EnemyState.Idle)
        {
            newsize.x = 0.8f;
            newsize.y = 0.8f;
            newOffSet.y = 0.35f;

            GetComponent<BoxCollider2D>().size = newsize;
            GetComponent<BoxCollider2D>().offset = newOffSet;
        }
        else
        {
            newsize.x = 0.8f;
            newsize.y = 1.4f;
            newOffSet.y = 0.68f;

            GetComponent<BoxCollider2D>().size = newsize;
            GetComponent<BoxCollider2D>().offset = newOffSet;
        }
    }

    void FixedUpdate()
    {
        // The release is handled once. The enemy is unparented from its carrier, takes the
        // player's facing as direction, and is marked FrozenHold so its contact kills other
        // enemies.
        if (hold)
        {
            gameObject.transform.SetParent(null);
            direction = player.transform.localScale.x;
            // For example, player scale x -1 and ThrowForce.x 5 give a push of -5 each airborne
            // frame in Update.
            ThrowForceX = player.transform.localScale.x * ThrowForce.x;
            FrozenHold = true;
            TurnOnGravity();
            // A sideways release starts the sideways push and lifts by ThrowForce.y. An upward
            // release lifts by ThrowForceUp only.
            if (!HoldUp)
            {
                TurnOnGravity();
                thrownSideways = true;
                _controller.SetVerticalForce(ThrowForce.y);
            }
            else
            {
                _controller.SetVerticalForce(ThrowForceUp);
            }
            hold = false;
            checkHoldDown = true;
        }

        // The first grounded physics step after a release ends the freeze and knocks the enemy out
        // with Die1.
        if (checkHoldDown && _controller.State.IsGrounded)
        {
            FrozenHold = false;
            EnemyState.Frozen = false;
            EnemyState.Die1 = true;
        }
    }
    /// <summary>
    /// Called by the carrier. Passing true makes the next FixedUpdate perform the release.
    /// </summary>
    public void SetHold(bool held)
    {
        hold = held;
    }

    void TurnOffGravity()
    {
        // Zeroes gravity on both the Rigidbody2D and the controller and makes the body kinematic,
        // so a frozen enemy stays where it is.
        GetComponent<Rigidbody2D>().gravityScale = 0;
        _controller.Gravity = 0;
        GetComponent<Rigidbody2D>().isKinematic = true;
    }

    void TurnOnGravity()
    {
        // Restores gravity scale 1 on the Rigidbody2D and a controller gravity of -15.
        GetComponent<Rigidbody2D>().gravityScale = 1;
        _controller.Gravity = -15;
    }

    void Die2()
    {
        if (EnemyState.Die2)
        {
            // Layer 10 and the Untagged tag during the squash, set every frame while Die2 holds.
            gameObject.layer = 10;

            if (!checkDie2)
            {
                checkDie2 = true;
                // Awards twice PointDemEnemy, then doubles PointDemEnemy and counts the kill. With
                // PointDemEnemy 100, this kill pays 200 and the next squash pays 400.
                PersistentSingleton<GameManager>.Instance.AddPoints(PersistentSingleton<GameManager>.Instance.PointDemEnemy * 2);
                textPoint.GetComponent<MoveText>().SetText(PersistentSingleton<GameManager>.Instance.PointDemEnemy * 2);
                Vector3 textPos = new Vector3(transform.position.x, transform.position.y + 0.8f, transform.position.z);
                Instantiate(textPoint, textPos, Quaternion.identity);

                PersistentSingleton<GameManager>.Instance.demEnemy++;
                PersistentSingleton<GameManager>.Instance.PointDemEnemy *= 2;
            }

            gameObject.tag = "Untagged";

            // The flat squash scale also resets x scale to 1, whichever way the enemy faced.
            transform.localScale = new Vector3(1f, 0.3f, 1f);
            GetComponent<Rigidbody2D>().velocity = new Vector3(0, 0, 0);

            aiSimpleWalk.SetSpeedRun(0);
            stompable.setTeen(false);

            // Removes the squashed enemy after 1 s.
            StartCoroutine("WaitForDie2");
        }
    }
    IEnumerator WaitForDie2()
    {
        yield return new WaitForSeconds(1f);
        Destroy(gameObject);
    }

    /// <summary>
    /// Chooses between an upward and a sideways release. It must be set before the hold flag is
    /// consumed in FixedUpdate.
    /// </summary>
    public void SetHoldUp(bool up)
    {
        HoldUp = up;
    }

    // Lava
    void DieBurn()
    {
        if (EnemyState.DieBurn)
        {
            // Untagged and layer 0 stop further trigger handling while burning.
            gameObject.tag = "Untagged";
            gameObject.layer = 0;
            if (!checkBurn)
            {
                checkBurn = true;

                Vector3 parPos = new Vector3(transform.position.x, transform.position.y, transform.position.z);
                // The burn effect is parented to the enemy, so it is destroyed with it 0.5 s
                // later.
                GameObject burnEffect = Instantiate(FireBurn, parPos, Quaternion.identity);
                burnEffect.transform.SetParent(transform);
                Destroy(gameObject, 0.5f);
            }
        }
    }
}
