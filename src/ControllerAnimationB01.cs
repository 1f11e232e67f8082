/*
 * Picks one sprite animation per frame from the boss's EnemyState flags in a fixed priority order:
 * Die, Attack, Cover Down, Cover Idle, Cover Up, Frozen. It plays the first match on the
 * tk2dSpriteAnimator found in its children. Each check returns true to stop the chain, so a higher
 * flag hides lower ones; Frozen, for example, shows only when no cover flag is set. Idle is the
 * fallback and plays only if its flag is set; with no flag set, nothing new is played.
 */
using DG.Tweening;
using UnityEngine;

public class ControllerAnimationB01 : MonoBehaviour
{
    public EnemyBossB01 Enemy;
    private bool isPlaying;

    /// <summary>
    /// Enemy is read without a null check, so it must be assigned before the first frame.
    /// </summary>
    private void Update()
    {
        if (AnimationDie()) { return; }
        if (AnimationAttack()) { return; }
        if (AnimationCoverDown()) { return; }
        if (AnimationCoverIdle()) { return; }
        if (AnimationCoverUp()) { return; }
        if (AnimationFrozen()) { return; }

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

    private bool AnimationFrozen()
    {
        if (Enemy.EnemyState.Frozen)
        {
            GetComponentInChildren<tk2dSpriteAnimator>().Play("Frozen");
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

    private bool AnimationCoverDown()
    {
        if (Enemy.EnemyState.CoverDown)
        {
            GetComponentInChildren<tk2dSpriteAnimator>().Play("Cover Down");
            return true;   
        }
        return false;

    }

    private bool AnimationCoverIdle()
    {
        if (Enemy.EnemyState.CoverIdle)
        {
            GetComponentInChildren<tk2dSpriteAnimator>().Play("Cover Idle");
            return true;
        }
        return false;

    }

    private bool AnimationCoverUp()
    {
        if (Enemy.EnemyState.CoverUp)
        {
            GetComponentInChildren<tk2dSpriteAnimator>().Play("Cover Up");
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
