// Stand-in for Unity's Object (UnityEngine): names, Unity's null for destroyed objects, Instantiate and Destroy.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
#pragma warning disable 660, 661
    public class Object
    {
        static int _count;
        internal readonly int id = ++_count;
        internal bool destroyed;
        string _name;
        public virtual string name { get => _name; set => _name = value; }

        static bool Dead(Object o) => (object)o == null || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);

        public static void Destroy(Object obj, float t = 0) => Host.Destroy(obj, t);
        public static void DestroyObject(Object obj, float t = 0) => Host.Destroy(obj, t);

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var g in Host.objects)
                if (g.activeInHierarchy && g.GetComponent<T>() is T c) return c;
            return null;
        }

        public static T Instantiate<T>(T original) where T : Object =>
            Clone(original, original is Component c ? c.gameObject : (GameObject)(Object)original, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Clone(original, original is Component c ? c.gameObject : (GameObject)(Object)original, position, rotation);

        // Copies the hierarchy asleep, copies the fields Unity would serialise (remapping references into the
        // copy), places the root and then wakes it.
        static T Clone<T>(T original, GameObject src, Vector3? position, Quaternion? rotation) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            var root = Copy(src, null, map);
            foreach (var pair in map)
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
            root.name = src.name + "(Clone)";
            root.transform.position = position ?? src.transform.position;
            root.transform.rotation = rotation ?? src.transform.rotation;
            Host.Refresh(root);
            return (T)map[original];
        }

        static GameObject Copy(GameObject s, Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(s.name) { tag = s.tag, layer = s.layer, active = s.active };
            Transform st = s.transform, t = g.transform;
            map[s] = g;
            map[st] = t;
            t.localPosition = st.localPosition;
            t.localRotation = st.localRotation;
            t.localScale = st.localScale;
            t.p = parent;
            parent?.children.Add(t);
            foreach (var c in s.comps)
                if (!(c is Transform)) map[c] = g.Attach(c.GetType());
            foreach (var ch in st.children) Copy(ch.gameObject, t, map);
            return g;
        }

        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            // Lists and instances of serialisable classes are copied by reference here, so the
            // clone shares them with its source, where Unity's serialisation gives the clone its
            // own copies; public fields of types Unity does not serialise, such as Dictionary, are
            // copied too, where Unity leaves them as the new object's own initialisers set them.
            for (var t = from.GetType(); t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && (f.IsPublic || t.Assembly == typeof(Object).Assembly || f.IsDefined(typeof(SerializeField))))
                        f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out var c) ? c : o;
            if (!(v is Array a)) return v;
            a = (Array)a.Clone();
            if (typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
                for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
            return a;
        }
    }
}
