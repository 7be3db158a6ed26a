using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Pool;

public class AudioManager : MonoBehaviour
{
    private static readonly float minTimeDelayBetweenPlaysOfSameClip = 0.1f;
    /// <summary>
    /// Keyed by clip, so throttling and pitch-up are shared by every config that plays the same
    /// clip.
    /// </summary>
    private static readonly Dictionary<AudioClip, LastPlayedData> lastPlayedTime = new();
    public static AudioManager instance;
    public AudioSourceController audioPrefab;
    IObjectPool<AudioSourceController> audioPool;

    /** Outputs the audio clips are played through. */
    public AudioMixerGroup musicMixerGroup;
    public AudioMixerGroup ambienceMixerGroup;
    public AudioMixerGroup sfxMixerGroup;
    public AudioMixerGroup uiMixerGroup;

    /** The audio configuration object for each sound used in the game. */
    public AudioClips audioClips;

    static bool isEnabled = true;

    /// <summary>
    /// Returns the sound to the pool after a delay.
    /// Only occurs if the destroy bool has been set to true within sound.
    /// </summary>
    /// <param name="audioSource"> The sounds AudioSource component. </param>
    /// <param name="audioConfig"> The sounds audio configuration object. </param>
    static async void MaybeDestroySound(AudioSourceController audioSource, AudioConfig audioConfig) {
        // With destroy off, this method never returns the source to the pool.
        if(audioConfig.destroy){
            await Awaitable.WaitForSecondsAsync(audioConfig.duration);
            instance.audioPool.Release(audioSource);
        }
    }

    /// <summary>
    /// Plays a sound with the given configuration.
    /// </summary>
    /// <param name="config"> The sounds audio configuration object. </param>
    /// <param name="transform"> The game objects transform component; its position is where the sound plays. </param>
    public static AudioSourceController PlaySound(AudioConfig config, Transform transform) {
        // A null transform plays the sound at the world origin.
        return PlaySound(config, transform != null ? transform.position : Vector3.zero);
    }

    /// <summary>
    /// Requires AudioManager.Awake to have run so instance and its pool exist.
    /// </summary>
    public static AudioSourceController PlaySound(AudioConfig config, Vector3 position) {
        var audioSource = instance.audioPool.Get();
        // While disabled a source is still taken and handed back, then released after
        // config.duration without playing.
        if(!isEnabled) {
            MaybeDestroySound(audioSource, config);
            return audioSource;
        }
        audioSource.transform.position = position;

        // Try to load the audio file from the 'Resources/Audio_Normal/Audio' folder or 'Resources/Audio' folder.
        // If a file isnt provided just store the audio clip reference and skip trying to load it from resources folder.
        AudioClip audioClip;
        // audioFile takes precedence over audioClip. Two Resources folders are tried, and the
        // first hit wins.
        if(!string.IsNullOrEmpty(config.audioFile)) {
            audioClip = Resources.Load<AudioClip>("audio_normal/audio/" + config.audioFile);
            if (audioClip == null)
                audioClip = Resources.Load<AudioClip>("audio/" + config.audioFile);
        } else {
            audioClip = config.audioClip;
        }

        // A config value of 0 falls back to the class default of 0.1 s.
        var minTimeDelayBetweenPlaysOfSameClip = config.minTimeDelayBetweenPlaysOfSameClip == 0f ? AudioManager.minTimeDelayBetweenPlaysOfSameClip : config.minTimeDelayBetweenPlaysOfSameClip;

        // If audio clip not loaded or has not yet passed min timeframe since last time a clip played.
        if(audioClip == null || (lastPlayedTime.ContainsKey(audioClip) && Time.unscaledTime - lastPlayedTime[audioClip].playTime < minTimeDelayBetweenPlaysOfSameClip)) {
            instance.audioPool.Release(audioSource);
            return audioSource;
        }

        var pitch = UnityEngine.Random.Range(config.minPitch, config.maxPitch);
        var timeSinceLastPlay = lastPlayedTime.ContainsKey(audioClip) ? Time.unscaledTime - lastPlayedTime[audioClip].playTime : float.MaxValue;
        // Replays inside pitchUpDelayFreq step up from the last pitch. For example, last 1.0 plus
        // 0.05 gives 1.05, capped at pitchUpMax 1.5. Otherwise the pitch is random in [minPitch,
        // maxPitch].
        var isPlayingConsecutively = timeSinceLastPlay < config.pitchUpDelayFreq;
        bool shouldPitchUp = isPlayingConsecutively;
        if (shouldPitchUp)
        {
            var lastPitch = lastPlayedTime[audioClip].pitch;
            pitch = Mathf.Min(config.pitchUpMax, lastPitch + config.pitchUpAmount);
        }

        // Set the required properties of the Audio Source component.
        audioSource.audioSource.clip = audioClip;
        audioSource.audioSource.loop = config.loop;
        audioSource.audioSource.volume = config.volume;
        audioSource.audioSource.minDistance = 5f;
        // Only file paths containing "ui/" go to the UI group; clips set directly always use the
        // SFX group.
        audioSource.audioSource.outputAudioMixerGroup = config != null && config.audioFile != null && config.audioFile.Contains("ui/") ? instance.uiMixerGroup : instance.sfxMixerGroup;
        audioSource.audioSource.pitch = pitch;
        // 3D sounds are fully spatial; 2D sounds ignore position.
        if (!config.twoD)
            audioSource.audioSource.spatialBlend = 1f;
        else
            audioSource.audioSource.spatialBlend = 0f;

        // Ensure sound clip is properly configured and has the right load state to play
        if (audioSource.audioSource.clip == null || 
            audioSource.audioSource.clip.loadState == AudioDataLoadState.Unloaded ||
            audioSource.audioSource.clip.loadState == AudioDataLoadState.Failed)
        {
            instance.audioPool.Release(audioSource);
            // Unlike the other early exits, this path returns null.
            return null;
        }

        audioSource.audioSource.Play();

        // Recorded only after a real play, so throttled or failed attempts don't reset the window
        // or the pitch chain.
        lastPlayedTime[audioClip] = new LastPlayedData()
        {
            playTime = Time.unscaledTime,
            pitch = pitch
        };

        // A loop with no duration plays on until its caller stops it.
        if (config.loop && config.duration == -1) return audioSource;

        // Stop the clip after a certain time if it exists in memory already and duration was not provided via config
        if(config.duration == -1 && audioSource.audioSource.clip != null && audioSource.audioSource.clip.loadState == AudioDataLoadState.Loaded){
            // This writes into the shared config, so later plays with the same config reuse this
            // length.
            config.duration = audioSource.audioSource.clip.length;
        }
        FadeOutTimer(audioSource, config.duration);
        return audioSource;
    }

    static async void FadeOutTimer(AudioSourceController soundObject, float duration)
    {
        // The fade begins 0.5 s before the duration ends; a 2 s clip starts fading at 1.5 s.
        await Awaitable.WaitForSecondsAsync(duration - 0.5f);
        await soundObject.FadeOut();
        instance.audioPool.Release(soundObject);
    }

    public static void SetEnabled(bool isEnabled)
    {
        AudioManager.isEnabled = isEnabled;
    }

    public static void SetVolume(string vol, float valueDb) {
        instance.sfxMixerGroup.audioMixer.SetFloat(vol, valueDb);
    }

    public static float GetCurrentVolume(string vol) {
        instance.sfxMixerGroup.audioMixer.GetFloat(vol, out var value);
        return value;
    }

    /// <summary>
    /// Initializes the static instance.
    /// </summary>
    private void Awake()
    {
        instance = this;
        // Get activates and Release deactivates. The pool keeps up to 10000 idle sources, starts
        // with capacity 10, and destroys releases beyond that.
        audioPool = new UnityEngine.Pool.ObjectPool<AudioSourceController>(() =>
        {
            var go = Instantiate(instance.audioPrefab);
            return go;
        }, (obj) =>
        {
            obj.gameObject.SetActive(true);
        }, (obj) =>
        {
            obj.gameObject.SetActive(false);
        }, (obj) =>
        {
            Destroy(obj.gameObject);
        }, true, 10, 10000);
    }
}
