/*
 * Scales the object uniformly with a single spring to show hover and press, plays click and hover
 * sounds, and raises a UnityEvent on interaction. Events only change the spring's target, and
 * Update ticks the spring and applies its value to all three axes.
 */
using UnityEngine;
using UnityEngine.Events;
using SimpleUnitySprings;

public class UnityEventInteractable : Interactable
{
    public UnityEvent onInteracted;
    public float hoverScale;
    public float clickScale;
    public float defaultScale;
    public SpringConfig hoverSpringConfig;
    bool isHovered = false;
    Spring hoverSpring;

    private void Start()
    {
        // The spring starts at rest at the current x scale, so a non-uniform starting scale
        // becomes uniform on the first Update.
        hoverSpring = new Spring(transform.localScale.x, transform.localScale.x, hoverSpringConfig);
    }

    public override void OnInteractionDown(Vector3 hitPoint)
    {
        hoverSpring.To(clickScale);
        AudioManager.PlaySound(new AudioConfig
        {
            audioClip = AudioManager.instance.audioClips.clickSound,
            twoD = true
        }, transform);
    }
    public override void OnInteractionUp() 
    { 
        // On release, the scale goes back to the hover size if the pointer is still over the
        // object, otherwise to the default.
        hoverSpring.To(isHovered ? hoverScale : defaultScale);
        AudioManager.PlaySound(new AudioConfig
        {
            audioClip = AudioManager.instance.audioClips.clickSound,
            twoD = true
        }, transform);
    }

    public override void OnHoverEnter() 
    { 
        AudioManager.PlaySound(AudioManager.instance.audioClips.buttonHover, transform);
        hoverSpring.To(hoverScale); 
        isHovered = true; 
    }

    public override void OnHoverExit() 
    { 
        hoverSpring.To(defaultScale); 
        isHovered = false; 
    }

    public override void OnInteract(Vector3 hitPoint)
    {
        onInteracted?.Invoke();
    }

    private void Update()
    {
        hoverSpring.Tick(Time.deltaTime);
        // The spring value is copied to x, y and z, so scaling stays uniform.
        transform.localScale = Vector3.one * hoverSpring.Get();
    }
}
