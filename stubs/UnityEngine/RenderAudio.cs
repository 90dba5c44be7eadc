// Stand-in for Unity's UnityEngine.AudioSource and AudioClip (engine not available on .NET): no sound is made.

namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f) { }
    }
}
