/*
 * Each frame plays the first tk2dSpriteAnimator clip whose EnemyState flag is set, in the order
 * Die, Attack, Attack Idle, Hit Close, Hit Down, Hit Idle, Hit Open, then Idle as the fallback.
 * The chain stops at the first method returning true, so earlier flags take priority. The animator
 * is looked up among the children on every call. If no flag, including Idle, is set, nothing is
 * played that frame.
 */
using DG.Tweening;
using UnityEngine;

public class ControllerAnimationB03 : MonoBehaviour
{
    public EnemyBossB03 Enemy;
    private bool isPlaying;

    /// <summary>
    /// Enemy is read without a null check and must be assigned before the first frame.
    /// </summary>
    private void Update()
    {
        if (AnimationDie()) { return; }
        if (AnimationAttack()) { return; }
        if (AnimationAttackIdle()) { return; }
        if (AnimationHitClose()) { return; }
        if (AnimationHitDown()) { return; }
        if (AnimationHitIdle()) { return; }
        if (AnimationHitOpen()) { return; }

        AnimationIdle();
    }

    private bool AnimationDie()
    {
        if (Enemy.EnemyState.Die)
        {
            GetComponentInChildren<tk2dSpriteAnimator>().Play("Die");
            return true;
        }
        return false;
    }

    private bool AnimationAttack()
    {
        if (Enemy.EnemyState.Attack)
        {
            GetComponentInChildren<tk2dSpriteAnimator>().Play("Attack");
            return true;
        }
        return false;

    }

    private bool AnimationAttackIdle()
    {
        // Any of the four attack-idle flags maps to the same single clip.
        if (Enemy.EnemyState.AttackIdle1 || Enemy.EnemyState.AttackIdle2 || Enemy.EnemyState.AttackIdle3 || Enemy.EnemyState.AttackIdle4)
        {
            GetComponentInChildren<tk2dSpriteAnimator>().Play("Attack Idle");
            return true;
        }
        return false;
    }

    private bool AnimationHitClose()
    {
        if (Enemy.EnemyState.HitClose)
        {
            GetComponentInChildren<tk2dSpriteAnimator>().Play("Hit Close");
            return true;
        }
        return false;
    }

    private bool AnimationHitDown()
    {
        if (Enemy.EnemyState.HitDown)
        {
            GetComponentInChildren<tk2dSpriteAnimator>().Play("Hit Down");
            return true;
        }
        return false;
    }

    private bool AnimationHitIdle()
    {
        if (Enemy.EnemyState.HitIdle)
        {
            GetComponentInChildren<tk2dSpriteAnimator>().Play("Hit Idle");
            return true;
        }
        return false;
    }

    private bool AnimationHitOpen()
    {
        if (Enemy.EnemyState.HitOpen)
        {
            GetComponentInChildren<tk2dSpriteAnimator>().Play("Hit Open");
            return true;
        }
        return false;
    }

    private void AnimationIdle()
    {
        if (Enemy.EnemyState.Idle)
        {
            GetComponentInChildren<tk2dSpriteAnimator>().Play("Idle");
        }
    }
}
