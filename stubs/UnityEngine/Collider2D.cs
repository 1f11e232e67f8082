// Stand-in for Unity's Collider2D, BoxCollider2D and EdgeCollider2D (UnityEngine): only boxes have a shape.
namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        // The Rigidbody2D on this object or the nearest parent.
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody2D>() is Rigidbody2D r) return r;
                return null;
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        // World axis-aligned box around the transformed corners.
        public Bounds bounds
        {
            get
            {
                Vector3 min = new Vector3(float.MaxValue, float.MaxValue, 0), max = -min;
                for (int i = 0; i < 4; i++)
                {
                    var c = transform.ToWorld(new Vector3(offset.x + size.x * ((i & 1) - 0.5f), offset.y + size.y * ((i >> 1) - 0.5f), 0));
                    min = new Vector3(System.Math.Min(min.x, c.x), System.Math.Min(min.y, c.y), c.z);
                    max = new Vector3(System.Math.Max(max.x, c.x), System.Math.Max(max.y, c.y), c.z);
                }
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }
    }

    public class EdgeCollider2D : Collider2D
    {
    }
}
