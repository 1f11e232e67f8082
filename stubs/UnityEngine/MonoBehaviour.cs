// Stand-in for Unity's MonoBehaviour, Coroutine and WaitForSeconds (UnityEngine): coroutines and Invoke timers.
using System;
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started, onEnabled;

        public Coroutine StartCoroutine(string methodName) => StartCoroutine(Host.Call(this, methodName) as IEnumerator);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) return null;
            var c = new Coroutine { owner = this, routine = routine };
            c.Run();
            return c;
        }

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, -1);

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Host.delayed.Add(new Coroutine { owner = this, method = methodName, repeat = repeatRate, due = Host.Now + time, frame = -1 });
    }

    // One entry of the timer queue: a coroutine waiting for its time or its next frame, or an Invoke.
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string method;
        internal float repeat;
        internal double due;
        internal int frame;

        internal void Run()
        {
            if (routine == null)
            {
                Host.Call(owner, method);
                if (repeat < 0) return;
                due += repeat;
            }
            else
            {
                try { if (!routine.MoveNext()) return; }
                catch (Exception e) { Debug.LogException(e); return; }
                // Any yielded value other than WaitForSeconds, such as a nested Coroutine, waits
                // only one frame here, where Unity waits for that coroutine to finish.
                due = Host.Now + ((routine.Current as WaitForSeconds)?.seconds ?? 0);
                frame = Host.frame;
            }
            Host.delayed.Add(this);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
