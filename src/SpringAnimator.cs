/*
 * Drives toAnimate through a sequence of poses with position and rotation springs. Each
 * DoAnimation run plays sounds and adds quest progress. It uses positions if any are set,
 * otherwise frames, and a frame can add its own sounds, a payout and a hold time. Update can start
 * runs on a timer, and the isAnimating flag keeps runs from overlapping.
 */
using SimpleUnitySprings;
using System;
using System.Collections.Generic;
using UnityEngine;

public class SpringAnimator : MonoBehaviour
{
    public Transform toAnimate;
    public List<Transform> positions = new List<Transform>();
    public List<SpringAnimatorFrame> frames = new List<SpringAnimatorFrame>();
    public List<AudioConfig> audioInfos = new List<AudioConfig>();
    public SpringConfig springConfig;
    private Vector3Spring positionSpring;
    private QuaternionSpring rotationSpring;
    /// <summary>
    /// Starting at float.MinValue makes the first timed check pass at once.
    /// </summary>
    private float lastTriggerTime = float.MinValue;
    public PayoutObject payoutObject;
    public QuestObjectiveType questObjectiveType;
    public bool autoLoop;

    private void Update()
    {
        var autoInteractSpeed = PayoutObjectHelper.GetAutoInteractSpeed(payoutObject.payoutObjectType);
        // With autoLoop, this calls DoAnimation every frame, but the isAnimating guard makes calls
        // during a run return at once.
        if ((autoInteractSpeed > 0f && Time.time - lastTriggerTime >= autoInteractSpeed) || autoLoop)
        {
            lastTriggerTime = Time.time;
            DoAnimation();
        }
    }

    private bool isAnimating = false;
    public async Awaitable DoAnimation()
    {
        if (isAnimating)
        {
            return;
        }
        isAnimating = true;
        QuestManager.AddObjectiveProgress(questObjectiveType, 1);
        audioInfos.ForEach(e => AudioManager.PlaySound(e, transform));
        if (positions.Count > 0)
        {
            // Both springs start at rest on the first pose. For positions A, B, C the visit order
            // is A, B, C and then A again.
            positionSpring = new Vector3Spring(GetLocalPos(positions[0]), GetLocalPos(positions[0]), springConfig);
            rotationSpring = new QuaternionSpring(positions[0].rotation, positions[0].rotation, springConfig);
            foreach (var position in positions)
                await MoveTo(position);
            await MoveTo(positions[0]);
        }
        else
        {
            // Frame 0 serves as the rest pose. For frames A, B, C the order is B, C and then A.
            for (int i = 1; i < frames.Count; i++)
            {
                await MoveTo(frames[i]);
            }

            await MoveTo(frames[0]);
        }

        isAnimating = false;
    }

    

    private Vector3 GetLocalPos(Transform transform)
    {
        // Converts the world position into toAnimate's parent space so it matches the
        // localPosition writes. This needs toAnimate to have a parent.
        return toAnimate.parent.InverseTransformPoint(transform.position);
    }

    private async Awaitable MoveTo(SpringAnimatorFrame frame)
    {
        AudioManager.PlaySound(frame.audioInfo, transform);
        frame.audioInfos.ForEach(e => AudioManager.PlaySound(e, transform));
        if (frame.triggerPayout)
            PayoutObjectHelper.MaybeTriggerPayout(payoutObject, 1);


        // New springs continue from the current spring value, or from the live transform on the
        // first frame. Rotation falls back to springConfig when no rotateSpringConfig is set.
        positionSpring = new Vector3Spring(positionSpring != null ? positionSpring.Get() : toAnimate.localPosition, frame.transform.localPosition, frame.springConfig);
        rotationSpring = new QuaternionSpring(rotationSpring != null ? rotationSpring.Get() : toAnimate.rotation, frame.transform.rotation, frame.rotateSpringConfig != null ? frame.rotateSpringConfig : frame.springConfig);
        await MoveTo(frame.transform);
        await Awaitable.WaitForSecondsAsync(frame.holdPositionDuration);
    }

    private async Awaitable MoveTo(Transform transform)
    {
        positionSpring.To(GetLocalPos(transform));
        rotationSpring.To(transform.rotation);
        var keepGoingPos = positionSpring.Tick(Time.deltaTime);
        var keepGoingRot = rotationSpring.Tick(Time.deltaTime);
        // One tick runs before the loop, so if both springs report done at once, nothing is
        // written. Position is set in local space and rotation in world space.
        while (keepGoingPos || keepGoingRot)
        {
            toAnimate.transform.localPosition = positionSpring.Get();
            toAnimate.transform.rotation = rotationSpring.Get();
            await Awaitable.NextFrameAsync();
            keepGoingPos = positionSpring.Tick(Time.deltaTime);
            keepGoingRot = rotationSpring.Tick(Time.deltaTime);
        }
    }
}
