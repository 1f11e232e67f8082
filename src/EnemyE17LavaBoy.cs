/*
 * Makes a hazard bob up and down on a cycle counted in frames, using a DOTween yoyo tween. The
 * sprite is flipped upside down from the top of each rise until it is back at its start height.
 * Update drives the counter, the jump, the death and the flip. A ProjectileMain trigger sets
 * pauseJump. The visibility callbacks turn off the script, animator and sprite while off-screen,
 * which also stops the counter.
 */
using UnityEngine;
using DG.Tweening;

public class EnemyE17LavaBoy : MonoBehaviour
{
    private Tweener myAnim;
    public float domovey;
    public int duringtime;
    public bool check = false;
    public float startPosition;
    public int timeHold;
    public bool pauseJump = false;
    tk2dSpriteAnimator animator;
    int x;
    int checkTime;

    private void Start()
    {
        animator = GetComponent<tk2dSpriteAnimator>();
        startPosition = GetComponent<Transform>().position.y;
        x = 0;
        // Starts 5 below one period, so the first jump fires on the fifth Update. For example,
        // timeHold 1 and duringtime 1 give a period of 45*(1+2) = 135 frames, with a start value
        // of 130.
        checkTime = 45*(timeHold + (duringtime * 2)) - 5 ;
    }

    private void Update()
    {
        checkTime++;
        if (checkTime % (45 * (timeHold + (duringtime * 2))) == 0)
        {
            E17Jump();
        }
        
        // Runs on every frame after a hit: the tween is paused and the Rigidbody2D goes dynamic,
        // so physics drops the body until Destroy removes it 2 seconds later.
        if (pauseJump)
        {
            animator.Play("Die");
            myAnim.Pause();
            GetComponent<Rigidbody2D>().isKinematic = false;
            Destroy(gameObject, 2);
        }

        if (GetComponent<Transform>().position.y >= startPosition + domovey - 0.002f)
        {
            check = true;
        }

        // This is an exact float comparison, so check clears only when the tween lands exactly on
        // startPosition, and the sprite stays flipped all the way down.
        if (GetComponent<Transform>().position.y == startPosition)
        {
            check = false;
        }

        if (check)
        {
            GetComponent<Transform>().localScale = new Vector2(1, -1);
        }
        else GetComponent<Transform>().localScale = new Vector2(1, 1);
    }


    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag == "ProjectileMain")
        {
            pauseJump = true;
        }
    }

    private void E17Jump()
    {
        if (myAnim == null || myAnim.IsPlaying() == false)
        {
            // The two Yoyo loops move up by domovey over duringtime seconds and then back down.
            // The guard above stops a new jump from starting while one is still playing.
            myAnim = transform.DOMoveY(transform.position.y + domovey, duringtime).SetLoops(2,LoopType.Yoyo).SetDelay(0.05f).Play().SetAutoKill(true);
        }
    }

    public void OnBecameVisible()
    {
        enabled = true;
        GetComponent<tk2dSpriteAnimator>().enabled = true;
        GetComponent<tk2dSprite>().enabled = true;
    }

    public void OnBecameInvisible()
    {
        enabled = false;
        GetComponent<tk2dSpriteAnimator>().enabled = false;
        GetComponent<tk2dSprite>().enabled = false;
    }
}
