using UnityEngine;

public class AudioSourceController : MonoBehaviour
{
    public AudioSource audioSource;
    public SimpleUnitySprings.SpringConfig fadeSpringConfig;
    public AnimationCurve fadeOutCurve;
    public float fadeOutDuration;

    public async Awaitable FadeOut()
    {
        // # Object Destroyed Mid-Execution - Protect continued execution of this method incase the audioSource is destroyed before the async action is complete 
        if (this == null || this.audioSource == null) return;

        // Volume is lerped from its level at fade start down to 0, shaped by fadeOutCurve.
        float startVolume = this.audioSource.volume;
        var interpolator = new Interpolator
        {
            curve = this.fadeOutCurve,
            duration = this.fadeOutDuration,
            onUpdate = (pct) =>
            {
                    this.audioSource.volume = Mathf.Lerp(startVolume, 0, pct);
                }
        };

        float time = Time.time;
        // The loop is timed with scaled Time.time, so the time scale changes how long the fade
        // lasts.
        while (Time.time - time < this.fadeOutDuration)
        {
            interpolator.Evaluate(time);
            await Awaitable.NextFrameAsync();
        }
    }
}
