/*
 * Counts the achievement types that can currently be claimed and drives a trophy's effects from
 * that count. Each AchievementsUpdated event re-checks one type with AchievementManager.CanClaim
 * and updates a set. The set's size then goes to a notification helper that toggles particles,
 * sound and flashing, and to a bounce helper that Update ticks every frame.
 */
using System.Collections.Generic;
using SimpleUnitySprings;
using UnityEngine;

public class AchievementTrophyController : MonoBehaviour
{
    public ParticleSystem enabledIfClaimable;
    public Transform bounceScaleParent;
    public SpringConfig bounceSpringConfig;
    public AudioConfig audioConfigAchClaimable;
    public FlashingObject flashingObject;
    private NotificationHelper<int> notificationHelper;

    /// <summary>
    /// A set, so repeated events for a type that stays claimable leave the count unchanged.
    /// </summary>
    private readonly HashSet<QuestObjectiveType> claimableAchievements = new HashSet<QuestObjectiveType>();
    private BounceOnChangeHelper<float> bounceOnChangeHelper;

    void Start()
    {
        notificationHelper = new NotificationHelper<int>(val => val > 0,
            val =>
            {
                enabledIfClaimable.Play();
                AudioManager.PlaySound(audioConfigAchClaimable, transform);
                flashingObject.isFlashing = true;
            }, val =>
            {
                enabledIfClaimable.Stop();
                flashingObject.isFlashing = false;
            });
        
        // Bounce scales are relative to the parent's localScale as read when Start runs.
        bounceOnChangeHelper = new BounceOnChangeHelper<float>(bounceSpringConfig, bounceScaleParent, new BounceConfig<float>()
        {
            increaseScaleFactor = 1.1f,
            decreaseScaleFactor = 0.9f,
            baseScale = bounceScaleParent.localScale
        });
    }

    void OnEnable()
    {
        // The event is static, so removing the handler in OnDisable stops calls reaching a
        // disabled trophy.
        AchievementManager.AchievementsUpdated += OnAchUpdated;
    }
    
    void OnDisable()
    {
        AchievementManager.AchievementsUpdated -= OnAchUpdated;
    }

    private void OnAchUpdated(QuestObjectiveType questObjectiveType)
    {
        if (AchievementManager.CanClaim(questObjectiveType))
        {
            claimableAchievements.Add(questObjectiveType);
        }
        else
        {
            claimableAchievements.Remove(questObjectiveType);
        }
        
        notificationHelper.SetValue(claimableAchievements.Count);
        bounceOnChangeHelper.OnUpdate(claimableAchievements.Count);
    }

    void Update()
    {
        bounceOnChangeHelper.Tick();
    }
}
