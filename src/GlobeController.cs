/*
 * Spins one or more pivots, each described by a RotatorController, and turns accumulated spin into
 * payouts and quest progress. A click adds a capped burst of speed to every rotator that can
 * rotate. Each frame, speed is added into the rotation angle and then eased toward the payout
 * type's auto-interact speed, which acts as a resting spin rate. Once a rotator's rotation since
 * its last trigger passes its threshold, the payout, the quest progress and an async event fire in
 * the same frame. That event blocks further clicks and triggers until its spring animations
 * finish.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Fields marked NonSerialized are runtime state that is not saved by Unity's serializer; the
/// others are tuned in the inspector.
/// </summary>
[Serializable]
public class RotatorController
{
    [NonSerialized]
    public float currentSpeed;
    [NonSerialized]
    public float currentRotation;
    [NonSerialized]
    public float currentRotationSinceLastTrigger;
    /// <summary>
    /// Cleared by DoMaxRotationEvent while its animations play, which stops both click boosts and
    /// repeat triggers for that rotator.
    /// </summary>
    [NonSerialized]
    public bool canRotate = true;
    
    /// <summary>
    /// Degrees of rotation needed to fire the max-rotation event; a value of 0 or less turns the
    /// event off.
    /// </summary>
    public float maxRotationTrigger;
    
    public float deceleration = 100f;
    public float maxSpinSpeed = 720f;
    public float clickSpinVelocityAddition = 100f;

    public PayoutObject payoutObject;
    public QuestObjectiveType questObjectiveOnRotationTrigger;
    
    public Transform rotatePivot;
    public Vector3 rotateAxis = new Vector3(0, 1, 0);
    
    public AudioSource audioSource;
    public AudioConfig tapSound;

    public List<SpringAnimator> springAnimators = new List<SpringAnimator>();
}

public class GlobeController : Interactable
{
    public List<RotatorController> rotators = new List<RotatorController>();
    
    public void AddSpinVelocity()
    {
        foreach (var rotator in rotators)
        {
            AddSpinVelocity(rotator, rotator.clickSpinVelocityAddition);
        }
    }

    private void AddSpinVelocity(RotatorController rotator, float amount)
    {
        if (!rotator.canRotate)
        {
            return;
        }
        
        AudioManager.PlaySound(rotator.tapSound, transform);
        // The boost is capped, but the tap sound still plays: at 680 with a boost of 100, the
        // speed becomes 720, not 780.
        rotator.currentSpeed = Mathf.Min(rotator.currentSpeed + amount, rotator.maxSpinSpeed);
    }

    public override void OnInteract(Vector3 hitPoint)
    {
        AddSpinVelocity();
    }

    private void Update()
    {
        foreach (var rotator in rotators)
        {
            // Get auto-interact speed
            float autoInteractSpeed = PayoutObjectHelper.GetAutoInteractSpeed(rotator.payoutObject.payoutObjectType);
            
            rotator.currentRotation += rotator.currentSpeed * Time.deltaTime;
            rotator.currentRotationSinceLastTrigger += rotator.currentSpeed * Time.deltaTime;
            // With an auto speed of 72 and a deceleration of 100, a speed of 272 falls to 72 in 2
            // s and then holds there, so the pivot keeps turning while auto-interact is on.
            rotator.currentSpeed = Mathf.MoveTowards(rotator.currentSpeed, autoInteractSpeed, rotator.deceleration * Time.deltaTime);

            rotator.rotatePivot.localRotation = Quaternion.Euler(rotator.rotateAxis * rotator.currentRotation);

            if (rotator.audioSource != null)
            {
                // The pitch follows the speed relative to the cap: 360 out of 720 gives a pitch of
                // 0.5.
                rotator.audioSource.pitch = rotator.currentSpeed / rotator.maxSpinSpeed;
            }
            
            if (rotator.maxRotationTrigger > 0 && rotator.currentRotationSinceLastTrigger >= rotator.maxRotationTrigger && rotator.canRotate)
            {
                DoMaxRotationEvent(rotator);
                EarnMoneyOnMaxRotation(rotator);
                QuestManager.AddObjectiveProgress(rotator.questObjectiveOnRotationTrigger, 1);
            }
        }
    }

    protected virtual void EarnMoneyOnMaxRotation(RotatorController rotator)
    {
        PayoutObjectHelper.MaybeTriggerPayout(rotator.payoutObject);
    }

    protected virtual async void DoMaxRotationEvent(RotatorController rotator)
    {
        if (!rotator.canRotate)
        {
            return;
        }
        
        // Set before the first await, so later frames in Update see it as false and do not fire
        // the event again.
        rotator.canRotate = false;
        
        List<Awaitable> awaitables = new List<Awaitable>();
        foreach (var animator in rotator.springAnimators)
        {
            awaitables.Add(animator.DoAnimation());
        }

        foreach (var awaitable in awaitables)
        {
            await awaitable;
        }

        // The counter is reset only after every animation has finished, so rotation gathered
        // during the animations is thrown away.
        rotator.currentRotationSinceLastTrigger = 0;
        rotator.canRotate = true;
    }
}
