// Stand-in for Unity's Time (UnityEngine): one fixed 0.02 s step per frame.
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime => 0.02f;
        public static float fixedDeltaTime => 0.02f;
    }
}
