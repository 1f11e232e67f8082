/*
 * Maps EnemyE00's state flags to tk2dSpriteAnimator clips each frame, trying Die, Die Burn, Idle
 * Fly, Run Fast, Frozen and Run Ready in that order and playing only the first match. Update skips
 * everything while Enemy is unassigned. Several flags share clips: Frozen and FrozenRun both play
 * Frozen, and Die2 falls through to the Idle clip.
 */
using DG.Tweening;
using UnityEngine;

public class ControllerAnimationE00 : MonoBehaviour
{
    public EnemyE00 Enemy;

    private void Update()
    {
        if (Enemy == null) { return; }

        if (AnimationDie()) { return; }
        if (AnimationDieBurn()) { return; }
        if (AnimationIdleFly()) { return; }
        // RunFast outranks both frozen flags, while RunReady plays only when neither frozen flag
        // is set.
        if (AnimationRunFast()) { return; }
        if (AnimationFrozen()) { return; }
        if (AnimationRunReady()) { return; }

        AnimationIdle();
    }

    private bool AnimationDie()
    {
        if (Enemy.EnemyState.Die1)
        {
            GetComponentInChildren<tk2dSpriteAnimator>().Play("Die");
            return true;
        }
        return false;

    }

    private bool AnimationDieBurn()
    {
        if (Enemy.EnemyState.DieBurn)
        {
            GetComponentInChildren<tk2dSpriteAnimator>().Play("Die Burn");
            return true;
        }
        return false;

    }

    private bool AnimationFrozen()
    {
        if (Enemy.EnemyState.Frozen || Enemy.EnemyState.FrozenRun)
        {
            GetComponentInChildren<tk2dSpriteAnimator>().Play("Frozen");
            return true;
        }
        return false;
    }

    private bool AnimationRunFast()
    {
        if (Enemy.EnemyState.RunFast)
        {
            GetComponentInChildren<tk2dSpriteAnimator>().Play("Run Fast");
            return true;
        }
        return false;

    }

    private bool AnimationRunReady()
    {
        if (Enemy.EnemyState.RunReady)
        {
            GetComponentInChildren<tk2dSpriteAnimator>().Play("Run Ready");
            return true;
        }
        return false;
    }

    private bool AnimationIdleFly()
    {
        if (Enemy.EnemyState.IdleFly)
        {
            GetComponentInChildren<tk2dSpriteAnimator>().Play("Idle Fly");
            return true;
        }
        return false;
    }

    /// <summary>
    /// Last in the chain: with neither Idle nor Die2 set, no clip is started this frame.
    /// </summary>
    private void AnimationIdle()
    {
        if (Enemy.EnemyState.Idle || Enemy.EnemyState.Die2)
        {
            GetComponentInChildren<tk2dSpriteAnimator>().Play("Idle");
        }
    }
}
