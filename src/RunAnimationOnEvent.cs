/*
 * Base class for spring-driven animations. Subclasses supply the from and to values, a spring
 * factory, and Execute, which applies a value. Every public setter moves the spring and applies
 * its current value at once. Update then ticks the spring each frame and applies the value
 * whenever Tick returns true. TranslateOnEnable offsets a RectTransform's anchored position and
 * replays a slide from the start to the end translation each time it is enabled.
 */
using UnityEngine;
using SimpleUnitySprings;

/// <summary>
/// Base class for components that run animations in response to events.
/// Should implement setter functions (named: AnimateTo, InstantTo, AnimateFrom, InstantFrom) which are all accessible via inspector events/buttons.
/// </summary>
public abstract class RunAnimationOnEvent<T> : MonoBehaviour
{
    public SpringConfig config;
    public int delayIndex = 0; // used to calculate a delay in seconds by delayIndex * config.trailDelay
    public TimeMode timeMode;
    ISpring<T> spring;

    protected abstract void Execute(T value);
    protected abstract T GetFromValue();
    protected abstract T GetToValue();
    protected abstract ISpring<T> CreateSpring();

    protected virtual void Awake()
    {
        this.spring = this.CreateSpring();
        // Applies the spring's starting value straight away, so the object is in that state before
        // any setter or tick runs.
        this.Execute(this.spring.Get());
    }

    public void AnimateTo()
    {
        spring.To(GetToValue(), config.trailDelay * delayIndex);
        this.Execute(this.spring.Get());
    }

    public void InstantTo()
    {
        spring.Instant(GetToValue());
        this.Execute(this.spring.Get());
    }

    public void InstantFrom()
    {
        spring.Instant(GetFromValue());
        this.Execute(this.spring.Get());
    }

    public void AnimateFrom()
    {
        spring.To(GetFromValue(), config.trailDelay * delayIndex);
        this.Execute(this.spring.Get());
    }

    private void OnDisable()
    {
        // Snaps back to the from value on disable, so the next enable starts from rest rather than
        // mid-animation.
        spring.Instant(GetFromValue());
        this.Execute(this.spring.Get());
    }

    private void Update()
    {
        if (spring == null) return;
        // In TimeMode.Delta the spring uses scaled time and freezes when Time.timeScale is 0; any
        // other mode uses unscaled time.
        if (this.spring.Tick(this.timeMode == TimeMode.Delta ? Time.deltaTime : Time.unscaledDeltaTime))
        {
            this.Execute(this.spring.Get());
        }
    }
}

public class TranslateOnEnable : RunAnimationOnEvent<Vector3>
{
    public Vector3 startTranslation = Vector3.zero;
    public Vector3 endTranslation = Vector3.zero;
    public AudioConfig audioToPlayOnEnable;
    Vector2 initialPosition;

    protected override void Awake()
    {
        // Stores the base position before base.Awake calls Execute, because Execute adds the
        // offset to this base; the cast requires a RectTransform.
        initialPosition = ((RectTransform)transform).anchoredPosition;
        base.Awake();
    }

    private void OnEnable()
    {
        // Snaps to the start and then animates to the end, so each enable replays the whole slide.
        this.InstantFrom();
        this.AnimateTo();
        AudioManager.PlaySound(audioToPlayOnEnable, transform);
    }

    protected override void Execute(Vector3 value)
    {
        {
            ((RectTransform)transform).anchoredPosition = initialPosition + (Vector2)value;
        }
    }
    protected override Vector3 GetFromValue()
    {
        return startTranslation;
    }

    protected override Vector3 GetToValue()
    {
        return endTranslation;
    }

    protected override ISpring<Vector3> CreateSpring()
    {
        return new Vector3Spring(GetFromValue(), GetToValue(), config);
    }
}
