// Stand-in for the Unity engine's audio: nothing is played; a one-shot sound that would be heard
// is printed as "sound: NAME".
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
    }

    public class AudioSource : Behaviour
    {
        public float volume { get; set; } = 1f;

        public void PlayOneShot(AudioClip clip)
        {
            if (volume * AudioListener.volume > 0)
            {
                Console.WriteLine("sound: " + clip.name);
            }
        }
    }
}
