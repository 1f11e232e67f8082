// Stand-in for Unity's Input and Camera (UnityEngine): the mouse as the host feeds it; one screen unit is one world unit.
using System.Linq;

namespace UnityEngine
{
    public static class Input
    {
        internal static bool down;
        public static Vector3 mousePosition { get; internal set; }
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
    }

    public class Camera : Behaviour
    {
        public static Camera main =>
            Host.objects.Where(g => g.tag == "MainCamera" && g.activeInHierarchy).SelectMany(g => g.GetComponents<Camera>()).FirstOrDefault(c => c.enabled);

        public Vector3 ScreenToWorldPoint(Vector3 position) =>
            new Vector3(transform.position.x + position.x, transform.position.y + position.y, position.z);
    }
}
