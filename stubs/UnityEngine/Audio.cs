// Stand-in for the Unity engine: audio clips, sources and mixers (silent; only timing is kept).
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        /// <summary>Host API.</summary>
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        /// <summary>Seconds.</summary>
        public float length { get; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        private bool playing;
        private float played;

        /// <summary>From Play until clip.length seconds of unscaled time have passed, unless looping.</summary>
        public bool isPlaying => playing && isActiveAndEnabled && go.inScene;

        public void Play()
        {
            playing = clip != null;
            played = 0f;
        }

        public void Stop() => playing = false;

        internal void Advance(float dt)
        {
            if (isPlaying && !loop)
            {
                played += dt;
                playing = played < clip.length;
            }
        }
    }
}

namespace UnityEngine.Audio
{
    /// <summary>An asset holding exposed float parameters, all starting at 0.</summary>
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        /// <summary>Host API.</summary>
        public AudioMixer(params string[] exposedParameters)
        {
            foreach (string p in exposedParameters)
            {
                parameters[p] = 0f;
            }
        }

        public bool SetFloat(string name, float value)
        {
            if (!parameters.ContainsKey(name))
            {
                return false;
            }
            parameters[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => parameters.TryGetValue(name, out value);
    }
}
