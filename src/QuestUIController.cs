/*
 * Binds a fixed set of quest rows to the stored quest slots and drives an attention effect while
 * any quest needs the player. Awake builds the notification and bounce helpers before its first
 * Bind; Unity runs Awake before OnEnable, so both helpers exist by the time OnEnable subscribes
 * and binds again. Every quest, data store, upgrade or locale change leads to a full rebind of all
 * rows, followed by a new notification value. Update advances the bounce spring each frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization.Settings;

public class QuestUIController : MonoBehaviour
{
    /// <summary>
    /// Fixed pool of rows in slot order; its length caps how many slots can be shown.
    /// </summary>
    public List<QuestRowUIController> questRows = new List<QuestRowUIController>();
    public ParticleSystem questReadyToClaimParticleSystem;
    public AudioConfig notifAudioConfig;
    public Transform bounceScaleParent;
    public SimpleUnitySprings.SpringConfig bounceSpringConfig;

    private BounceOnChangeHelper<bool> bounceOnChangeHelper;
    /// <summary>
    /// Plays particles and the notification sound in one callback and stops the particles in the
    /// other, driven by the bool passed to SetValue.
    /// </summary>
    private NotificationHelper<bool> notificationHelper;

    private void OnEnable()
    {
        QuestManager.OnQuestAdded += OnAnyChange;
        QuestManager.OnQuestUpdated += OnAnyChange;
        QuestManager.OnQuestRewardClaimed += OnAnyChange;
        GlobalDataStore.OnDataStoreChanged += Bind;
        HandsManager.Get().OnUpgradesChanged += Bind;
        LocalizationSettings.SelectedLocaleChanged += OnLocaleChange;
        Bind();
    }

    private void OnDisable()
    {
        QuestManager.OnQuestAdded -= OnAnyChange;
        QuestManager.OnQuestUpdated -= OnAnyChange;
        QuestManager.OnQuestRewardClaimed -= OnAnyChange;
        GlobalDataStore.OnDataStoreChanged -= Bind;
        HandsManager.Get().OnUpgradesChanged -= Bind;
        LocalizationSettings.SelectedLocaleChanged -= OnLocaleChange;
    }

    private void Awake()
    {
        this.notificationHelper = new NotificationHelper<bool>((bool val) => val, (val) =>
        {
            this.questReadyToClaimParticleSystem.Play();
            AudioManager.PlaySound(notifAudioConfig, transform);
        }, (val) =>
        {
            this.questReadyToClaimParticleSystem.Stop();
        });
        // Scales bounceScaleParent up to 1.05 or down to 0.95 of the scale it had when Awake ran,
        // whenever the watched bool changes.
        bounceOnChangeHelper = new BounceOnChangeHelper<bool>(bounceSpringConfig, bounceScaleParent, new BounceConfig<bool>
        {
            increaseScaleFactor = 1.05f,
            decreaseScaleFactor = 0.95f,
            baseScale = bounceScaleParent.localScale 
        });
        Bind();
    }
    
    private void Update()
    {
        // Advances the bounce spring animation by one step each frame.
        bounceOnChangeHelper.Tick();
    }

    private void Bind()
    {
        // Rows are rebound first, then the notification state is worked out from QuestManager's
        // counts.
        Bind(GlobalDataStore.ds.quests);
        //More than 0 non empty quests, turn notification on.
        bool value = GetNumCompletedQuests() > 0 || GetNumPendingQuests() > 0;
        bounceOnChangeHelper.OnUpdate(value);
        notificationHelper.SetValue(value);
    }

    //Counts the number of quest slots in the claimable state or higher.
    //We use this for notifications.
    private int GetNumCompletedQuests()
    {
        return QuestManager.GetNumQuestsReadyForHandIn();
    }
    
    //Used for notifications
    private int GetNumPendingQuests()
    {
        return QuestManager.GetNumPendingQuests();
    }

    //Displays all the quest rows. Only display if bound.
    //questRows is fixed length, you can not spawn more with this, only display/hide. This is sufficient for our use-cases
    private void Bind(List<DataStoreQuestSlot> questSlots)
    {
        for (int i = 0; i < questRows.Count; i++)
        {
            // Example: with 3 rows and 2 slots, rows 0 and 1 are bound and row 2 is hidden; slots
            // beyond the row count are not shown.
            if (i < questSlots.Count)
            {
                questRows[i].gameObject.SetActive(true);
                questRows[i].Bind(questSlots[i]);
            }
            else
            {
                questRows[i].gameObject.SetActive(false);
            }
        }
    }

    private void OnLocaleChange(UnityEngine.Localization.Locale locale)
    {
        // Rebinding rebuilds the row texts, so they pick up strings for the newly selected locale.
        Bind();
    }

    /// <summary>
    /// The slot passed in is ignored; any quest event rebinds every row and recomputes the
    /// notification.
    /// </summary>
    private void OnAnyChange(DataStoreQuestSlot slot)
    {
        Bind();
    }
}
