// Stand-in for the Unity engine: silent clips and sources. Play() prints the clip's name as the
// sound; a source plays for its clip's length.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public string name;
        public float length;

        /// <summary>Not in Unity: the host makes silent placeholder clips of set lengths.</summary>
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool playOnAwake = true;
        public bool loop;
        public bool ignoreListenerPause;
        public bool isPlaying { get; private set; }

        /// <summary>Seconds played of the clip.</summary>
        public float time { get; private set; }

        public void Play()
        {
            if (clip == null)
                return;
            isPlaying = true;
            time = 0.0f;
            Engine.log("sound: " + clip.name);
        }

        /// <summary>Runs in real time, so a pause of the game does not hold it; the listener's pause does.</summary>
        internal void Tick(float frameTime)
        {
            if (!isPlaying || (AudioListener.pause && !ignoreListenerPause))
                return;
            time += frameTime;
            if (time >= clip.length)
            {
                if (loop)
                    time -= clip.length;
                else
                    isPlaying = false;
            }
        }
    }

    public static class AudioListener
    {
        public static bool pause;
    }
}
