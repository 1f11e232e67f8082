// Stand-in for Unity's AudioClip and AudioSource (UnityEngine): nothing is heard; played clips are recorded for the host.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Host.SoundsPlayed.Add(clip);
    }
}
