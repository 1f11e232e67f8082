// Stand-in for Unity's Rigidbody2D (UnityEngine): velocity, gravity scale, kinematic switch, sleep and forces.
using System;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        Vector2 _velocity;
        bool _kinematic;
        [NonSerialized] internal bool asleep;
        public float gravityScale = 1;

        public Vector2 velocity { get => _velocity; set { _velocity = value; asleep = false; } }
        public bool isKinematic { get => _kinematic; set { _kinematic = value; asleep = false; } }

        public void Sleep()
        {
            _velocity = Vector2.zero;
            asleep = true;
        }

        // Unity's default force mode: the force acts over one physics step (mass 1).
        public void AddForce(Vector2 force)
        {
            if (!_kinematic) velocity += force * Time.fixedDeltaTime;
        }
    }
}
