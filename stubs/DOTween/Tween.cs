// Stand-in for DOTween (DG.Tweening): tweens that move a transform frame by frame from an updater object in the scene.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum LoopType { Restart, Yoyo, Incremental }

    public abstract class Tween
    {
        internal readonly Transform target;
        internal readonly float duration;
        internal Vector3 from, to;
        internal float delay, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal bool autoKill = true, playing = true, killed, begun;

        internal Tween(Transform target, Vector3 to, float duration)
        {
            this.target = target;
            this.to = to;
            this.duration = duration;
            TweenUpdater.Add(this);
        }

        // The start is read when the delay has passed; loops replay, mirror (Yoyo) or stack (Incremental).
        internal void Tick(float dt)
        {
            if (target == null) killed = true;
            if (killed || !playing || (elapsed += dt) < delay) return;
            if (!begun) from = target.position;
            begun = true;
            float t = elapsed - delay;
            // A loop count of -1 is raised to one run here, so the tween stops after a single
            // pass, unlike DOTween, where -1 loops without end.
            int n = Math.Max(loops, 1);
            bool done = t >= duration * n;
            int lap = done ? n - 1 : (int)(t / duration);
            float f = done ? 1 : (t - lap * duration) / duration;
            if (loopType == LoopType.Yoyo && lap % 2 == 1) f = 1 - f;
            Apply(f, loopType == LoopType.Incremental ? lap : 0);
            if (done)
            {
                playing = false;
                killed = autoKill;
            }
        }

        protected abstract void Apply(float f, int lap);
    }

    // DOMoveY: moves the y position with DOTween's default ease (out-quad).
    public sealed class Tweener : Tween
    {
        internal Tweener(Transform target, float endY, float duration) : base(target, new Vector3(0, endY, 0), duration) { }

        protected override void Apply(float f, int lap)
        {
            var p = target.position;
            target.position = new Vector3(p.x, from.y + (to.y - from.y) * (1 - (1 - f) * (1 - f) + lap), p.z);
        }
    }

    // DOJump: a straight line to the end point with jumps of the given height over it.
    public sealed class Sequence : Tween
    {
        readonly float power;
        readonly int jumps;

        internal Sequence(Transform target, Vector3 to, float power, int jumps, float duration) : base(target, to, duration)
        {
            this.power = power;
            this.jumps = Math.Max(jumps, 1);
        }

        protected override void Apply(float f, int lap)
        {
            float q = f * jumps % 1;
            target.position = from + (to - from) * (f + lap) + new Vector3(0, power * 4 * q * (1 - q));
        }
    }

    public static class TweenExtensions
    {
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
        {
            t.autoKill = autoKillOnCompletion;
            return t;
        }

        // As DOTween's, these accept a null tween.
        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null) t.playing = !t.killed;
            return t;
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null) t.playing = false;
            return t;
        }

        public static bool IsPlaying(this Tween t) => t != null && t.playing && !t.killed;

        /// <summary>
        /// The snapping argument is ignored in this stub, unlike DOTween, which snaps the tweened
        /// values to whole numbers when it is true.
        /// </summary>
        public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false) =>
            new Sequence(target, endValue, jumpPower, numJumps, duration);

        public static Tweener DOMoveY(this Transform target, float endValue, float duration) =>
            new Tweener(target, endValue, duration);
    }

    // The hidden scene object that runs the tweens each frame; made on demand, gone with the scene.
    internal sealed class TweenUpdater : MonoBehaviour
    {
        static TweenUpdater instance;
        readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween t)
        {
            if (instance == null) instance = new GameObject("[DOTween]").AddComponent<TweenUpdater>();
            instance.tweens.Add(t);
        }

        void Update()
        {
            foreach (var t in tweens.ToArray()) t.Tick(Time.deltaTime);
            tweens.RemoveAll(t => t.killed);
        }
    }
}
