/*
 * Runs a thrown bomb on timers: Boom1 plays for 5 s with hold active, Boom2 plays for 2 s, and
 * then Boom3 enables Damage, freezes it in place and destroys it 0.9 s later. Start launches it in
 * an arc. After 1.5 s, Delay enables box-shaped ray checks that bounce it off LayerMask surfaces
 * until it first lands. A parent transform makes it float. SetHold asks the next Update to
 * unparent it and throw it in the direction the player faces. The boom flags are written by
 * coroutines and read by Check each frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FireBoom : MonoBehaviour
{
    public ControllerEnemy _controller;

    private Transform player;

    /// <summary>
    /// Stage flags. Each stage's coroutine clears the current flag and sets the next one, and Check
    /// reacts to them.
    /// </summary>
    public bool boom1;
    public bool boom2;
    public bool boom3;

    public GameObject hold;
    public GameObject Damage;
    bool checkBoom2;
    bool checkBoom1;
    public LayerMask LayerMask;
    RaycastHit2D rayUp;
    RaycastHit2D rayDown;
    RaycastHit2D rayLeft;
    RaycastHit2D rayRight;
    /// <summary>
    /// Turned on once by Delay 1.5 s after Start, and off for good on the first grounded frame.
    /// </summary>
    bool startCheck = false;

    public GameObject ground;

    public AudioClip audioBoom3;
    bool checkAudioBoom3 = false;

    /// <summary>
    /// Set by SetHold and used up by the next Update.
    /// </summary>
    bool throwRequested = false;
    bool checkHold = false;
    Vector2 vec;

    public Vector2 ThrowForce;

    /// <summary>
    /// x is the launch's horizontal force. y is scaled by the controller gravity in Run to give the
    /// upward force.
    /// </summary>
    public Vector2 Speed;

    RaycastHit2D rayCheckPlayer;
    public LayerMask layerCheckPlayer;
    public float LenghtCheckPlayer = 0.5f;

    void Start()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");

        if (player == null)
        {
            Debug.LogError("Couldn't find an object with tag 'Player'");
            return;
        }

        this.player = player.transform;

        boom1 = true;
        Run();
        Damage.SetActive(false);
        Invoke("Delay", 1.5f);
    }

    void Update()
    {
        Debug.Log("speed  " + Speed);

        Check();
        if (startCheck)
            RayCastCheck();

        RayCastCheckPlayer();
        // While parented or exploding it floats, with its ground object off. Otherwise it falls
        // under -25 controller gravity with ground active.
        if (((gameObject.transform.parent) != null) || boom3)
        {
            TurnOffGravity();
            ground.SetActive(false);
        }
        else
        {
            TurnOnGravity();
            if (rayCheckPlayer && !_controller.State.IsGrounded && ((gameObject.transform.parent) != null))
            {
                boom3 = true;
            }
            else ground.SetActive(true);
        }
        // A parented bomb is released as soon as the controller reports a collision on the left,
        // on the right or above.
        if ((gameObject.transform.parent) != null)
        {
            if (_controller.State.IsCollidingLeft || _controller.State.IsCollidingRight || _controller.State.IsCollidingAbove)
            {
                gameObject.transform.SetParent(null);
            }
        }
        // Landing zeroes the force and ends the bounce rays for good, because Delay is only
        // invoked once.
        if (_controller.State.IsGrounded)
        {
            _controller.SetForce(Vector2.zero);
            startCheck = false;
        }
        // Throw force is (player localScale.x * ThrowForce.x, ThrowForce.y). For example,
        // ThrowForce (5, 8) with the player facing left (scale -1) gives (-5, 8).
        if (throwRequested)
        {
            gameObject.transform.SetParent(null);
            TurnOnGravity();
            vec = new Vector2(player.localScale.x * ThrowForce.x, ThrowForce.y);
            _controller.SetForce(vec);
            throwRequested = false;
            checkHold = true;

        }
    }

    void Check()
    {
        if (boom1 && !checkBoom1)
        {
            hold.SetActive(true);
            checkBoom1 = true;
            GetComponentInChildren<tk2dSpriteAnimator>().Play("Boom1");
            StartCoroutine("WaitForBoom1");
        }

        if (boom2 && !checkBoom2)
        {
            checkBoom2 = true;

            GetComponentInChildren<tk2dSpriteAnimator>().Play("Boom2");

            StartCoroutine("WaitForBoom2");
        }

        // The boom3 block runs every frame, so WaitForBoom3 is started repeatedly and the first
        // one destroys the bomb 0.9 s after Boom3 begins. checkAudioBoom3 limits the sound to one
        // play.
        if (boom3)
        {
            boom2 = false;
            boom1 = false;
            Damage.SetActive(true);
            _controller.SetForce(Vector2.zero);
            GetComponentInChildren<tk2dSpriteAnimator>().Play("Boom3");
            TurnOffGravity();
            StartCoroutine("WaitForBoom3");
            if (audioBoom3 != null && !checkAudioBoom3)
            {
                checkAudioBoom3 = true;
                PersistentSingleton<SoundsManager>.Instance.PlaySound(audioBoom3, transform.position);
            }
        }
    }

    IEnumerator WaitForBoom1()
    {
        yield return new WaitForSeconds(5);
        boom1 = false;
        boom2 = true;
    }

    /// <summary>
    /// The hand-off to Boom3 also disables hold and enables Damage, so the explosion both hurts and
    /// can no longer be held.
    /// </summary>
    IEnumerator WaitForBoom2()
    {
        yield return new WaitForSeconds(2);
        boom2 = false;
        boom3 = true;
        hold.SetActive(false);
        Damage.SetActive(true);
    }

    IEnumerator WaitForBoom3()
    {
        yield return new WaitForSeconds(0.9f);

        Destroy(gameObject);
    }

    void TurnOffGravity()
    {
        GetComponent<Rigidbody2D>().gravityScale = 0;
        _controller.Gravity = 0;
        GetComponent<Rigidbody2D>().isKinematic = true;
    }

    /// <summary>
    /// Sets gravity on the Rigidbody2D and the ControllerEnemy. isKinematic is left as it is.
    /// </summary>
    void TurnOnGravity()
    {
        GetComponent<Rigidbody2D>().gravityScale = 1;
        _controller.Gravity = -25;
    }

    public void SetHold(bool held)
    {
        throwRequested = held;
    }

    /// <summary>
    /// The upward force is sqrt(Speed.y * |Gravity|), using whatever _controller.Gravity holds at
    /// that moment. For example, Speed.y 4 with gravity -25 gives sqrt(100) = 10.
    /// </summary>
    void Run()
    {
        _controller.SetForce(new Vector2(Speed.x, Mathf.Sqrt(Speed.y * Mathf.Abs(_controller.Gravity))));
    }

    void RayCastCheckPlayer()
    {
        Vector2 origin = new Vector2(transform.position.x, transform.position.y);
        rayCheckPlayer = CorgiRayCast(origin, Vector2.down, LenghtCheckPlayer, layerCheckPlayer, true, Color.red);

    }


    /// <summary>
    /// The four rays trace a box about 0.8 wide from 0.1 below to 0.9 above the pivot: top edge,
    /// left side, right side and bottom edge. A side or bottom hit pushes the bomb away from that
    /// surface and releases it from any parent.
    /// </summary>
    void RayCastCheck()
    {
        Vector2 upOrigin = new Vector2(transform.position.x - 0.3f, transform.position.y + 0.9f);
        Vector2 leftOrigin = new Vector2(transform.position.x - 0.4f, transform.position.y + 0.8f);
        Vector2 downOrigin = new Vector2(transform.position.x + 0.3f, transform.position.y - 0.1f);
        Vector2 rightOrigin = new Vector2(transform.position.x + 0.4f, transform.position.y);


        rayUp = CorgiRayCast(upOrigin, Vector2.right, 0.6f, LayerMask, true, Color.yellow);
        rayLeft = CorgiRayCast(leftOrigin, Vector2.down, 0.8f, LayerMask, true, Color.yellow);
        rayRight = CorgiRayCast(rightOrigin, Vector2.up, 0.8f, LayerMask, true, Color.yellow);
        rayDown = CorgiRayCast(downOrigin, Vector2.left, 0.6f, LayerMask, true, Color.yellow);

        if (rayRight)
        {
            _controller.SetHorizontalForce(-1);
            if ((gameObject.transform.parent) != null)
            {
                gameObject.transform.SetParent(null);
            }
        }

        if (rayLeft)
        {
            _controller.SetHorizontalForce(1);
            if ((gameObject.transform.parent) != null)
            {
                gameObject.transform.SetParent(null);
            }
        }

        if (rayDown)
        {
            _controller.SetVerticalForce(1);
            if ((gameObject.transform.parent) != null)
            {
                gameObject.transform.SetParent(null);
            }
        }
    }


    /// <summary>
    /// Draws the ray in the Scene view and returns the first hit against mask within rayDistance.
    /// The result converts to true on a hit.
    /// </summary>
    public static RaycastHit2D CorgiRayCast(Vector2 rayOriginPoint, Vector2 rayDirection, float rayDistance, LayerMask mask, bool debug, Color color)
    {
        Debug.DrawRay(rayOriginPoint, rayDirection * rayDistance, color);
        return (Physics2D.Raycast(rayOriginPoint, rayDirection, rayDistance, mask));
    }

    void Delay()
    {
        startCheck = true;
    }
}
