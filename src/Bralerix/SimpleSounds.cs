using UnityEngine;

namespace Bralerix
{
    public static class SimpleSounds
    {
        // DATA
        private static AudioSource s_source;

        // PUBLIC
        public static void Play(string name, float volume = 1)
        {
            if (!s_source)
            {
                GameObject go = new GameObject("SimpleSounds");
                Object.DontDestroyOnLoad(go);
                s_source = go.AddComponent<AudioSource>();
            }
            s_source.PlayOneShot(Resources.Load<AudioClip>(name), volume);
        }
    }
}
