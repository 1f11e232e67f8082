// Stand-in for Unity's Quaternion (UnityEngine): rotations from Euler angles (Unity's Z, X, Y order) and back.
using System;

namespace UnityEngine
{
    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public static Quaternion Euler(float x, float y, float z) => Axis(0, y) * Axis(1, x) * Axis(2, z);
        public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

        // Rotation about y (0), x (1) or z (2).
        static Quaternion Axis(int axis, float degrees)
        {
            double h = degrees * Math.PI / 360;
            float s = (float)Math.Sin(h), c = (float)Math.Cos(h);
            return axis == 0 ? new Quaternion(0, s, 0, c) : axis == 1 ? new Quaternion(s, 0, 0, c) : new Quaternion(0, 0, s, c);
        }

        public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        // Degrees in 0..360, rounded to 1e-4 so whole angles read back whole.
        public Vector3 eulerAngles
        {
            get
            {
                double sx = Math.Max(-1, Math.Min(1, 2.0 * (w * x - y * z)));
                double ex = Math.Asin(sx), ey = Math.Atan2(2.0 * (x * z + w * y), 1 - 2.0 * (x * x + y * y));
                double ez = Math.Atan2(2.0 * (x * y + w * z), 1 - 2.0 * (x * x + z * z));
                return new Vector3(Deg(ex), Deg(ey), Deg(ez));
            }
        }

        static float Deg(double radians)
        {
            double d = Math.Round(radians * 180 / Math.PI, 4) % 360;
            return (float)(d < 0 ? d + 360 : d);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
            a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var u = new Vector3(q.x, q.y, q.z);
            var t = 2 * Cross(u, v);
            return v + q.w * t + Cross(u, t);
        }

        static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
    }
}
