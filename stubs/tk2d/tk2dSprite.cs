// Stand-in for 2D Toolkit's tk2dSprite: a sprite reduced to its colour.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
    public Color color = Color.white;
}
