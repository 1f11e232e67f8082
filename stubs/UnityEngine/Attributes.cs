// Stand-in for Unity's Space enum and inspector attributes (UnityEngine): Header, Space, SerializeField.
using System;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height) { }
    }

    public class SerializeField : Attribute
    {
    }
}
