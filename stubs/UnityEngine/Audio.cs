// Stand-in for UnityEngine's audio (AudioSource, AudioClip, AudioDataLoadState) and UnityEngine.Audio's
// mixer (AudioMixer, AudioMixerGroup) (Unity engine, not available here). Nothing is heard: a source
// plays for its clip's length in unscaled time, and mixer parameters are kept.
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine {
    public enum AudioDataLoadState { Unloaded, Loading, Loaded, Failed }

    public sealed class AudioClip : Object {
        int samples, frequency;

        AudioClip() { }

        /// <summary>Seconds: samples over frequency.</summary>
        public float length => frequency > 0 ? (float)samples / frequency : 0f;
        public AudioDataLoadState loadState { get; private set; } = AudioDataLoadState.Loaded;

        /// <summary>A silent clip of lengthSamples samples at frequency per second.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
    }

    public class AudioSource : Behaviour {
        float volumeValue = 1f;
        float playedSeconds;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get => volumeValue; set => volumeValue = Mathf.Clamp01(value); }
        public float pitch { get; set; } = 1f;
        public float minDistance { get; set; } = 1f;
        public float spatialBlend { get; set; }
        public AudioMixerGroup outputAudioMixerGroup { get; set; }
        /// <summary>True from Play until the clip has run its length at this pitch (never, when looping), Stop, or disabling.</summary>
        public bool isPlaying { get; private set; }

        /// <summary>Starts the clip from the beginning; a disabled source or one without a clip does not play.</summary>
        public void Play() {
            if (!isActiveAndEnabled || clip == null) return;
            playedSeconds = 0f;
            isPlaying = true;
        }

        public void Stop() => isPlaying = false;

        void Update() {
            if (!isPlaying) return;
            if (clip == null) { isPlaying = false; return; }
            playedSeconds += Time.unscaledDeltaTime * Mathf.Abs(pitch);
            if (playedSeconds < clip.length) return;
            if (loop && clip.length > 0f) playedSeconds %= clip.length;
            else if (!loop) isPlaying = false;
        }

        void OnDisable() => isPlaying = false;
    }
}

namespace UnityEngine.Audio {
    public class AudioMixer : Object {
        readonly Dictionary<string, float> parameters = new();

        public bool SetFloat(string name, float value) {
            parameters[name] = value;
            return true;
        }

        /// <summary>False, with 0, for a parameter never set.</summary>
        public bool GetFloat(string name, out float value) => parameters.TryGetValue(name, out value);
    }

    public class AudioMixerGroup : Object {
        /// <summary>The mixer this group belongs to; set by whoever builds the mixer.</summary>
        public AudioMixer audioMixer { get; set; }
    }
}
