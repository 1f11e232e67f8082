// Stand-in for Unity's Transform (UnityEngine): local position, rotation and scale under a parent; world values follow the chain.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform p;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;
        public Transform parent { get => p; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Vector3 position
        {
            get => p == null ? localPosition : p.ToWorld(localPosition);
            set => localPosition = p == null ? value : p.ToLocal(value);
        }

        public Quaternion rotation
        {
            get => p == null ? localRotation : p.rotation * localRotation;
            set => localRotation = p == null ? value : Quaternion.Inverse(p.rotation) * value;
        }

        /// <summary>
        /// Internal here, public in Unity; a product of local scales that ignores rotation.
        /// </summary>
        internal Vector3 lossyScale => p == null ? localScale : Vector3.Scale(p.lossyScale, localScale);

        internal Vector3 ToWorld(Vector3 v)
        {
            v = localPosition + localRotation * Vector3.Scale(localScale, v);
            return p == null ? v : p.ToWorld(v);
        }

        internal Vector3 ToLocal(Vector3 v)
        {
            if (p != null) v = p.ToLocal(v);
            return Unscale(Quaternion.Inverse(localRotation) * (v - localPosition), localScale);
        }

        static float Div(float a, float b) => b == 0 ? 0 : a / b;
        static Vector3 Unscale(Vector3 v, Vector3 s) => new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));

        public void Translate(Vector3 translation, Space relativeTo = Space.Self) =>
            position += relativeTo == Space.Self ? rotation * translation : translation;

        public void Rotate(Vector3 eulers) => localRotation *= Quaternion.Euler(eulers);
        public void Rotate(float xAngle, float yAngle, float zAngle) => Rotate(new Vector3(xAngle, yAngle, zAngle));

        // Keeps the world position, rotation and scale, as Unity's default does.
        public void SetParent(Transform parent)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            p?.children.Remove(this);
            p = parent;
            p?.children.Add(this);
            position = pos;
            rotation = rot;
            localScale = p == null ? scale : Unscale(scale, p.lossyScale);
            Host.Refresh(gameObject);
        }
    }
}
