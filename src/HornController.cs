/*
 * Plays a horn effect on click, and also by itself on a timer once auto-interact is upgraded. Each
 * play starts particles, grants quest progress and a payout, and plays a sound. It then springs a
 * shader float up to the play size, holds it, springs it back to 1 and stops the particles. A flag
 * drops any play that is asked for while another is still running.
 */
using System.Collections.Generic;
using SimpleUnitySprings;
using UnityEngine;

public class HornController : Interactable
{
    public string amtShaderName = "_Amt";
    
    public Renderer hornRenderer;
    
    public float playSizeMultiplier = 1.5f;
    public float playTimeSec = 1f;
    
    public SpringConfig springConfig;
    public AudioConfig audioConfig;
    
    public List<ParticleSystem> enabledWhenOn = new List<ParticleSystem>();
    
    public PayoutObject payoutObject;
    
    public QuestObjectiveType questObjectiveType;

    private bool isPlaying;
    private Material materialToEdit;
    private Spring spring;
    
    /// <summary>
    /// Starting at float.MinValue means that the first frame with a nonzero auto speed plays the
    /// horn at once.
    /// </summary>
    private float lastTriggerTime = float.MinValue;

    private void Start()
    {
        // The horn edits its own copy of the material, so changes made by SetFloat stay on this
        // renderer's material.
        materialToEdit = new Material(hornRenderer.material);
        hornRenderer.material = materialToEdit;

        spring = new Spring(1, 1, springConfig);
    }

    private void Update()
    {
        float autoInteractSpeed = PayoutObjectHelper.GetAutoInteractSpeed(payoutObject.payoutObjectType);
        // Here the auto speed means seconds between plays: the Horn entry at upgrade level 6 gives
        // 5 × (1 − 0.04 × 5) = 4 s.
        if (autoInteractSpeed > 0 && Time.time - lastTriggerTime >= autoInteractSpeed)
        {
            lastTriggerTime = Time.time;
            PlayHorn();
        }
    }

    public async void PlayHorn()
    {
        // Plays asked for during a run are dropped; an auto trigger that is dropped has still
        // reset lastTriggerTime.
        if (isPlaying)
        {
            return;
        }

        isPlaying = true;

        foreach (var ps in enabledWhenOn)
        {
            ps.Play();
        }
        
        QuestManager.AddObjectiveProgress(questObjectiveType, 1);
        PayoutObjectHelper.MaybeTriggerPayout(payoutObject);
        
        AudioManager.PlaySound(audioConfig, transform);

        await SetSize(playSizeMultiplier);
        await Awaitable.WaitForSecondsAsync(playTimeSec);
        await SetSize(1);
        
        foreach (var ps in enabledWhenOn)
        {
            ps.Stop();
        }
        
        isPlaying = false;
    }

    private async Awaitable SetSize(float size)
    {
        spring.To(size);
        // The do-while writes at least one value, then one more each frame until Tick reports that
        // the spring has stopped moving.
        do
        {
            materialToEdit.SetFloat(amtShaderName, spring.Get());

            await Awaitable.NextFrameAsync();
        } while (spring.Tick(Time.deltaTime));
    }

    public override void OnInteract(Vector3 hitPoint)
    {
        PlayHorn();
    }
}
