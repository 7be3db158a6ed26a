/*
 * Plays a group of particle systems and sounds, then pays out and adds quest progress after a
 * delay. Triggers come from interaction or, when the payout type has an auto-interact interval,
 * from Update on that timer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TriggerParticlesInteractable : Interactable
{
    public List<ParticleSystem> particles = new List<ParticleSystem>();
    public List<AudioConfig> audioOnPlay;
    public float moneyEarnDelay;
    public PayoutObject payoutObject;
    public QuestObjectiveType questObjectiveType;

    private float lastTriggerTime = float.MinValue;

    public override void OnInteract(Vector3 hitPoint)
    {
        MaybeTrigger();
    }

    private void Update()
    {
        var autoInteractSpeed = PayoutObjectHelper.GetAutoInteractSpeed(payoutObject.payoutObjectType);
        // An interval of zero or less turns the timer off.
        if (autoInteractSpeed > 0f && Time.time - lastTriggerTime >= autoInteractSpeed)
        {
            lastTriggerTime = Time.time;
            MaybeTrigger();
        }
    }

    /// <summary>
    /// An async void method, so callers fire it and move on. The payout comes moneyEarnDelay
    /// seconds after the effects start.
    /// </summary>
    private async void MaybeTrigger()
    {
        // Acts as a cooldown: no retrigger while any listed system is still playing.
        if (particles.Any(x => x.isPlaying))
        {
            return;
        }

        particles.ForEach(x => x.Play());
        audioOnPlay.ForEach(x => AudioManager.PlaySound(x, transform));
        await Awaitable.WaitForSecondsAsync(moneyEarnDelay);

        PayoutObjectHelper.MaybeTriggerPayout(payoutObject, 1f);
        QuestManager.AddObjectiveProgress(questObjectiveType, 1f);
    }
}
