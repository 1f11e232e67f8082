// Stand-in for the Unity player loop (UnityEngine): the host that holds the scene, runs the frames and is fed by tests.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> delayed = new List<Coroutine>();
        static readonly List<(Object obj, double due)> doomed = new List<(Object, double)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static Vector3? click;
        internal static int frame;
        internal static double Now => frame * 0.02;

        public static string LevelLoaded { get; internal set; }
        public static List<AudioClip> SoundsPlayed { get; } = new List<AudioClip>();

        public static void Reset()
        {
            foreach (var g in objects.ToArray()) Kill(g);
            objects.Clear();
            behaviours.Clear();
            delayed.Clear();
            doomed.Clear();
            Physics2D.pairs.Clear();
            PlayerPrefs.values.Clear();
            SoundsPlayed.Clear();
            frame = 0;
            click = null;
            Input.down = false;
            Input.mousePosition = Vector3.zero;
            LevelLoaded = null;
            Random.rng = new System.Random(0);
        }

        public static GameObject Prefab(string name) => new GameObject(name) { prefab = true };

        public static void Click(Vector3 screenPosition) => click = screenPosition;

        public static void Run(float seconds) => Step((int)Math.Ceiling(seconds / 0.02 - 1e-4));

        /// <summary>
        /// Every frame here lasts exactly 0.02 seconds and runs exactly one FixedUpdate pass, so
        /// time follows the frame count; unlike Unity's loop, no LateUpdate pass is ever run.
        /// </summary>
        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                frame++;
                Input.down = click != null;
                Input.mousePosition = click ?? Input.mousePosition;
                click = null;
                Pass("FixedUpdate");
                Physics2D.Step();
                Pass("Update");
                foreach (var c in delayed.ToArray())
                {
                    if (c.owner == null || c.routine != null && !c.owner.gameObject.activeInHierarchy) delayed.Remove(c);
                    else if (Now >= c.due - 1e-6 && frame > c.frame && delayed.Remove(c)) c.Run();
                }
                foreach (var d in doomed.ToArray())
                    if (d.due <= Now + 1e-6 && doomed.Remove(d)) Kill(d.obj);
                Input.down = false;
            }
        }

        static void Pass(string method)
        {
            // Every new behaviour's Start runs before the pass, as all of a frame's Starts do in Unity.
            foreach (var b in behaviours.ToArray())
                if (Live(b) && !b.started)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            foreach (var b in behaviours.ToArray())
                if (Live(b)) Call(b, method);
        }

        static bool Live(MonoBehaviour b) => b != null && b.enabled && b.gameObject.activeInHierarchy;

        // Awake and OnEnable for behaviours that have become active; coroutines stop on inactive objects.
        internal static void Refresh(GameObject g)
        {
            foreach (var c in g.comps.ToArray())
                if (c is MonoBehaviour b) Wake(b);
            foreach (var t in g.transform.children.ToArray()) Refresh(t.gameObject);
        }

        internal static void Wake(MonoBehaviour b)
        {
            if (b.destroyed) return;
            bool act = b.gameObject.activeInHierarchy;
            if (act && !b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (act && b.enabled && !b.onEnabled)
            {
                b.onEnabled = true;
                Call(b, "OnEnable");
            }
            // Losing activity or being disabled only clears this flag: OnDisable, which Unity
            // sends at that point, is never called here.
            b.onEnabled &= act && b.enabled;
            if (!act) delayed.RemoveAll(c => c.owner == b && c.routine != null);
        }

        internal static void Send(GameObject g, string name, object arg)
        {
            foreach (var c in g.comps.ToArray())
                if (c is MonoBehaviour b && !b.destroyed) Call(b, name, arg);
        }

        // Calls a script's method by name as Unity does (any access, none or one parameter); errors are logged.
        internal static object Call(Object target, string name, object arg = null)
        {
            var key = (target.GetType(), name);
            if (!methods.TryGetValue(key, out var m)) methods[key] = m = Find(key.Item1, name);
            try { return m?.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        static MethodInfo Find(Type t, string name)
        {
            for (; t != null; t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1) return m;
            return null;
        }

        internal static void Destroy(Object o, float t)
        {
            if (o != null) doomed.Add((o, Now + t));
        }

        static void Kill(Object o)
        {
            // A Transform is silently skipped here, where Unity logs an error, and destroyed
            // scripts get no OnDestroy, which Unity sends to those that have awoken.
            if (o == null || o is Transform) return;
            if (o is GameObject g)
            {
                foreach (var t in g.transform.children.ToArray()) Kill(t.gameObject);
                g.transform.p?.children.Remove(g.transform);
                foreach (var c in g.comps) Drop(c);
                objects.Remove(g);
            }
            else if (o is Component c) c.go.comps.Remove(c);
            Drop(o);
        }

        static void Drop(Object o)
        {
            o.destroyed = true;
            if (o is MonoBehaviour b) behaviours.Remove(b);
        }
    }
}
