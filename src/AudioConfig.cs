using UnityEngine;

[System.Serializable]
public class AudioConfig
{
    public string audioFile;
    public AudioClip audioClip;
    public bool loop;
    public bool twoD;
    /// <summary>
    /// -1 means use the clip length; PlaySound writes the clip length into this field on the first
    /// loaded play.
    /// </summary>
    public float duration = -1f;
    public float timeScale = 1;
    public float volume = 1;
    public bool destroy = true;
    public float minPitch = 0.9f;
    public float maxPitch = 1.1f;
    // eg. min time between 2 deal sounds playing
    public float minTimeDelayBetweenPlaysOfSameClip = 0.1f;
    // +5% playback speed (not pitch) increase per 0.25sec sound effect is played
    public float pitchUpDelayFreq = 0.25f;
    public float pitchUpAmount = 0.05f;
    // max of 1.5x playback speed
    public float pitchUpMax = 1.5f;
}
