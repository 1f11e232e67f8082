/*
 * Each frame picks one tk2dSpriteAnimator clip from EnemyE01's state flags. It tests Die, Die
 * Burn, Full Wake Up, Idle Bullet, Frozen, Fly, Sleep, Spin and Wake Up in order and stops at the
 * first flag set. Update does nothing while Enemy is unassigned. The Idle clip is the fallback for
 * Idle or Die2; when no flag matches, nothing new is played.
 */
using DG.Tweening;
using UnityEngine;

public class ControllerAnimationE01 : MonoBehaviour {
    public EnemyE01 Enemy;

    private void Update() {
        if (Enemy == null) { return; }

        if (AnimationDie()) { return; }
        if (AnimationDieBurn()) { return; }
        // Full Wake Up and Idle Bullet outrank Frozen. Wake Up is tested last, after Sleep and
        // Spin, so it plays only when none of those is set.
        if (AnimationFullWakeUp()) { return; }
        if (AnimationIdleBullet()) { return; }
        if (AnimationFrozen()) { return; }
        if (AnimationFly()) { return; }
        if (AnimationSleep()) { return; }
        if (AnimationSpin()) { return; }
        if (AnimationWakeUp()) { return; }

        AnimationIdle();
    }

    private bool AnimationDie() {
        if (Enemy.EnemyState.Die1) {
            GetComponentInChildren<tk2dSpriteAnimator>().Play("Die");
            return true;
        }
        return false;

    }

    private bool AnimationDieBurn() {
        if (Enemy.EnemyState.DieBurn) {
            GetComponentInChildren<tk2dSpriteAnimator>().Play("Die Burn");
            return true;
        }
        return false;

    }

    private bool AnimationFrozen() {
        if (Enemy.EnemyState.Frozen) {
            GetComponentInChildren<tk2dSpriteAnimator>().Play("Frozen");
            return true;
        }
        return false;
    }

    private bool AnimationFullWakeUp() {
        if (Enemy.EnemyState.FullWakeUp) {
            GetComponentInChildren<tk2dSpriteAnimator>().Play("Full Wake Up");
            return true;
        }
        return false;
    }

    private bool AnimationIdleBullet() {
        if (Enemy.EnemyState.IdleBullet) {
            GetComponentInChildren<tk2dSpriteAnimator>().Play("Idle Bullet");
            return true;
        }
        return false;
    }

    /// <summary>
    /// The Fly flag plays the clip named Idle Fly.
    /// </summary>
    private bool AnimationFly() {
        if (Enemy.EnemyState.Fly) {
            GetComponentInChildren<tk2dSpriteAnimator>().Play("Idle Fly");
            return true;
        }
        return false;
    }

    private bool AnimationSleep() {
        if (Enemy.EnemyState.Sleep) {
            GetComponentInChildren<tk2dSpriteAnimator>().Play("Sleep");
            return true;
        }
        return false;
    }

    private bool AnimationSpin() {
        if (Enemy.EnemyState.Spin) {
            GetComponentInChildren<tk2dSpriteAnimator>().Play("Spin");
            return true;
        }
        return false;
    }

    private bool AnimationWakeUp() {
        if (Enemy.EnemyState.WakeUp) {
            GetComponentInChildren<tk2dSpriteAnimator>().Play("Wake Up");
            return true;
        }
        return false;

    }

    private void AnimationIdle() {
        // Die2 shares the Idle clip instead of a death animation.
        if (Enemy.EnemyState.Idle || Enemy.EnemyState.Die2) {
            GetComponentInChildren<tk2dSpriteAnimator>().Play("Idle");
        }
    }
}
