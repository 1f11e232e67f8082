// Stand-in for 2D Toolkit's tk2dSpriteAnimator: there is no art, so a clip is its name; the host reads back the one playing.
using UnityEngine;

public class tk2dSpriteAnimator : MonoBehaviour
{
    public string CurrentClipName { get; private set; }
    public void Play(string name) => CurrentClipName = name;
}
