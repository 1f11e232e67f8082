// Stand-in for Unity's GameObject (UnityEngine): tag, layer, activity, components, tag look-up and messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool active = true, prefab;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { go = this };
            comps.Add(transform);
            Host.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy =>
            !destroyed && active && (transform.parent == null ? !prefab : transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            Host.Refresh(this);
        }

        public T AddComponent<T>() where T : Component
        {
            var c = Attach(typeof(T));
            Host.Refresh(this);
            return (T)c;
        }

        internal Component Attach(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            comps.Add(c);
            if (c is MonoBehaviour b) Host.behaviours.Add(b);
            return c;
        }

        public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => comps.OfType<T>().ToArray();

        public T GetComponentInChildren<T>()
        {
            var c = GetComponent<T>();
            foreach (var ch in transform.children)
                if (c == null && ch.gameObject.active) c = ch.gameObject.GetComponentInChildren<T>();
            return c;
        }

        /// <summary>
        /// Any tag string is accepted here; Unity throws for a tag not defined in its tag list.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) =>
            Host.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);

        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Host.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();

        /// <summary>
        /// A method that no script defines is silently skipped here; by default Unity logs an error
        /// for a message with no receiver.
        /// </summary>
        public void SendMessage(string methodName) => Host.Send(this, methodName, null);
        public void SendMessage(string methodName, object value) => Host.Send(this, methodName, value);
    }
}
