/*
 * Drives a vase's squash-and-stretch and facing from two springs, one for scale and one for z
 * rotation. SetFacing, ResetFacing and Bounce only set spring targets, and Update ticks both
 * springs each frame and writes the values to the vase transform. Start creates the springs, so
 * the setters must not run before it.
 */
using SimpleUnitySprings;
using UnityEngine;

public class CardPickerVaseAnimator : MonoBehaviour
{
    public SpringConfig springConfig;
    public Transform vaseTransform;

    
    private Spring scaleSpring;
    private Spring rotationSpring;
    private Vector3 defaultFacing;
    // Start is called once before the first execution of Update after the MonoBehaviour is created
    private void Start()
    {
        defaultFacing = vaseTransform.localRotation.eulerAngles;
        scaleSpring = new Spring(1.0f, 1.0f, springConfig);
        rotationSpring = new Spring(defaultFacing.z, defaultFacing.z, springConfig);
    }

    public void SetFacing(Transform faceTransform)
    {
        var c = faceTransform.position - transform.position;
        // Atan2 measures from the +x axis, so subtracting 90 makes a target straight above give 0
        // degrees: Atan2(1, 0) = 90, and 90 minus 90 is 0.
        var rot = Mathf.Atan2(c.y, c.x) * Mathf.Rad2Deg - 90.0f;
        rotationSpring.To(rot);
    }

    public void ResetFacing()
    {
        rotationSpring.To(defaultFacing.z);
    }

    public async Awaitable Bounce(float bounceScale)
    {
        scaleSpring.To(bounceScale);
        // The 0.2 second hold at bounceScale runs before the spring is sent back to rest.
        await GameTimeManager.Delay(0.2f);
        scaleSpring.To(1.0f);
    }

    // Update is called once per frame
    void Update()
    {
        scaleSpring.Tick(Time.deltaTime);
        rotationSpring.Tick(Time.deltaTime);
        // The x scale is the inverse of the y scale, so a stretch of 1.25 in y gives 0.8 in x.
        vaseTransform.localScale = new Vector3(1.0f / scaleSpring.Get(), scaleSpring.Get(), 1.0f);
        vaseTransform.localRotation = Quaternion.Euler(defaultFacing.x, defaultFacing.y, rotationSpring.Get());
    }
}
