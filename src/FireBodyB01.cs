/*
 * Moves a fire enemy that walks each frame at speed until it is frozen, burned, killed or stomped.
 * Run chooses one branch by priority: walking when alive and unfrozen, then frozen, then dying.
 * Freezing stops it, strips its tag and layer, spawns an ice cube and starts a 6 s timer. When the
 * timer ends, the enemy switches to the dying state. Dying switches on controller gravity and
 * awards points once, but does not destroy the object. Update removes the enemy once it is more
 * than 15 units from the player horizontally or 8 vertically.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FireBodyB01 : MonoBehaviour {
    public AISimpleWalk aiSimpleWalk;
    public ControllerEnemy _controller;
    public float speed;
    public StompableBig stompable;
    RaycastHit2D rayRight;
    RaycastHit2D rayLeft;
    RaycastHit2D raydown;
    public LayerMask LayerMask = 0;
    public float RayLength;

    private float ranger = 10f;

    private Transform player;

    public GameObject IceCube;

    bool checkDie1 = false;
    public int PointsToAdd = 50;

    public GameObject textPoint;

    GameObject cloneIce;
    bool checkDie = false;
    bool frozen = false;
    bool checkfrozen = false;

    void Start()
    {
        // Zero controller gravity keeps it level while walking. Only the death branch in Run gives
        // it gravity.
        _controller.Gravity = 0;
        GameObject player = GameObject.FindGameObjectWithTag("Player");

        if (player == null)
        {
            Debug.LogError("Couldn't find an object with tag 'Player'");
            return;
        }

        this.player = player.transform;
    }

    void Update()
    {
        Run();
        // Also the only place this enemy is destroyed. For example, with the player at x 0, an
        // enemy at x 16 is removed on that frame.
        if (Mathf.Abs(player.transform.position.x - transform.position.x) > 15 || (Mathf.Abs(transform.position.y - player.transform.position.y) > 8))
            Destroy(this.gameObject);
    }




    void Run()
    {


        // Frozen is tested before death, so a frozen body ignores stomps and fire until the thaw
        // sets checkDie.
        if (!stompable.hit && !checkDie && !frozen)
        {
            aiSimpleWalk.SetSpeedRun(speed);
        }
        else if (frozen)
        {
            aiSimpleWalk.SetSpeedRun(0);
            gameObject.tag = "Untagged";
            gameObject.layer = 0;
            // checkfrozen is never cleared, so the cube and the thaw timer are created once per
            // instance.
            if (!checkfrozen)
            {
                checkfrozen = true;
                Invoke("Ice", 0);
                StartCoroutine("WaitForFrozen");
            }
        }
        else if (checkDie || stompable.hit)
        {
            // The enemy falls under -15 gravity until the distance check in Update removes it.
            // checkDie1 keeps the points, text and untagging to the first dying frame.
            _controller.Gravity = -15;
            if (!checkDie1)
            {
                checkDie1 = true;
                PersistentSingleton<GameManager>.Instance.AddPoints(PointsToAdd);

                textPoint.GetComponent<MoveText>().SetText(PointsToAdd);
                Vector3 textPosition = new Vector3(transform.position.x, transform.position.y + 0.4f, transform.position.z);
                Instantiate(textPoint, textPosition, Quaternion.identity);
                gameObject.tag = "Untagged";
                gameObject.layer = 0;
            }

        }
    }

    void Ice()
    {
        cloneIce = Instantiate(IceCube, transform.position, Quaternion.identity);
        cloneIce.transform.SetParent(transform);
        // Raises the cube 0.4 units above the pivot and parents it so it moves with the body.
        cloneIce.transform.position = new Vector3(transform.position.x, transform.position.y + 0.4f, transform.position.z);
    }

    /// <summary>
    /// The thaw turns into a death: clearing frozen and setting checkDie sends Run into the death
    /// branch, which awards the points.
    /// </summary>
    IEnumerator WaitForFrozen()
    {

        yield return new WaitForSeconds(6);
        frozen = false;
        checkDie = true;
        if (cloneIce != null)
            Destroy(cloneIce, 0);
    }

    /// <summary>
    /// Expects a ProjectileB on every ProjectileMain collider. Fire and Ice set separate flags, so
    /// both can be true at once.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag == "Kill")
        {
            checkDie = true;
        }
        if (collider.tag == "ProjectileMain")
        {
            if (collider.gameObject.GetComponent<ProjectileB>().NameProjectile == "Fire")
            {
                checkDie = true;
            }

            if (collider.gameObject.GetComponent<ProjectileB>().NameProjectile == "Ice")
            {
                frozen = true;
            }
        }
        if (collider.tag == "Kill")
        {
            checkDie = true;
        }
    }

}
