/*
 * Draws one quest slot and wires its buttons according to the slot's status, and can accept a
 * quest or hand in a reward automatically. Bind must run first: it stores the slot, and event
 * handlers and the per-frame fill update check against that slot. While the slot is Filling, only
 * the timer text and progress image are shown, and Update refreshes them every frame. A Claimed
 * slot shows objective progress and a reward button. Any other status shows the quest offer with
 * Accept and Decline buttons. Quest events from QuestManager are passed on only when they concern
 * this row's slot and the matching upgrade level is above zero.
 */
using MessagePack;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

//Controls the display of a quest row associated with a single slot. There is one row per quest slot
public class QuestRowUIController : MonoBehaviour
{
    public Image questFillProgressImage;
    public TMP_Text objectiveText;
    public TMP_Text fillingText;
    public Image icon;
    public MButton primaryButton;
    public MButton secondaryButton;
    
    private DataStoreQuestSlot questSlot;
    
    /// <summary>
    /// The place where reward VFX appear; when null, the centre of this row's world rect is used.
    /// </summary>
    private Transform spawnVfxPos;

    private void OnEnable()
    {
        QuestManager.OnQuestUpdated += MaybeAcceptReward;
        QuestManager.OnQuestAdded += MaybeAcceptQuest;
    }

    private void OnDisable()
    {
        QuestManager.OnQuestUpdated -= MaybeAcceptReward;
        QuestManager.OnQuestAdded -= MaybeAcceptQuest;
    }
    
    public void SetSpawnVfxTransform(Transform transform)
    {
        spawnVfxPos = transform;
    }

    //Accepts automatically, but only if the auto accept upgrade is owned
    private void MaybeAcceptQuest(DataStoreQuestSlot slot)
    {
        // Events fire for every slot, so this row ignores slots other than the one it is bound to.
        if (slot != questSlot)
        {
            return;
        }
        // Only slots whose questType is Quest are auto-accepted.
        if (slot.questType != QuestType.Quest)
        {
            return;
        }
        // An upgrade level of 0 or below means the upgrade is not owned, so nothing is done.
        int level = GlobalDataStore.ds.ascensionUpgrades.GetUpgradeLevel(UpgradeKey.QuestAutoAccept);
        if (level <= 0)
        {
            return;
        }
        QuestManager.MaybeClaimQuest(slot);
    }
    
    //Hands in automatically, but only if the auto hand-in upgrade is owned
    private void MaybeAcceptReward(DataStoreQuestSlot slot)
    {
        if (slot != questSlot)
        {
            return;
        }
        int level = GlobalDataStore.ds.ascensionUpgrades.GetUpgradeLevel(UpgradeKey.QuestAutoHandIn);
        if (level <= 0)
        {
            return;
        }
        // Uses the same spawn position fallback as the claim button's handler in Bind.
        QuestManager.MaybeClaimReward(questSlot, spawnVfxPos != null ? spawnVfxPos.position : (Vector3)(transform as RectTransform).GetWorldRect().center);
    }

    public void Bind(DataStoreQuestSlot questSlot)
    {
        this.questSlot = questSlot;
        // Filling hides the objective, icon and primary button and shows the timer text and
        // progress image in their place; the secondary button is visible only while Filled.
        objectiveText.gameObject.SetActive(questSlot.status != QuestSlotStatus.Filling);
        icon.gameObject.SetActive(questSlot.status != QuestSlotStatus.Filling);
        primaryButton.gameObject.SetActive(questSlot.status != QuestSlotStatus.Filling);
        secondaryButton.gameObject.SetActive(questSlot.status == QuestSlotStatus.Filled);
        fillingText.gameObject.SetActive(questSlot.status == QuestSlotStatus.Filling);
        questFillProgressImage.gameObject.SetActive(questSlot.status == QuestSlotStatus.Filling);
        
        //Filling just means that a timer is ticking, not that it has an existing quest
        if (questSlot.status == QuestSlotStatus.Filling)
        {
            // A Filling slot has no quest data to draw, so the method returns after the timer is
            // updated.
            UpdateFillAmount();
            return;
        }
        
        bool isClaimed = questSlot.status == QuestSlotStatus.Claimed;
        if (isClaimed)
        {
            // Only the first objective's progress is shown.
            objectiveText.text = questSlot.quest.objectives[0].definition.ToProgressString(questSlot.quest.objectives[0].progress);
            // The ?? "" keeps the button text from being null when formatting gives nothing.
            primaryButton.SetText(CurrencyManager.FormatCurrencyWithSprite(questSlot.quest.definition.reward)??"");
            primaryButton.interactable = QuestManager.CanClaimReward(questSlot);
            // Listeners are cleared before one is added, so repeated Bind calls do not stack up
            // several claim handlers.
            primaryButton.onClick.RemoveAllListeners();
            // The lambda captures the questSlot parameter of this call, which is the same slot
            // just stored in the field.
            primaryButton.onClick.AddListener(() =>
            {
                QuestManager.MaybeClaimReward(questSlot, spawnVfxPos != null ? spawnVfxPos.position : (Vector3)(transform as RectTransform).GetWorldRect().center);
            });
        }
        else
        {
            // Any status other than Filling or Claimed lands here, so the slot is shown as an
            // offer with its reward.
            string objectiveMessage = questSlot.quest.objectives[0].definition.ToPreAcceptString();
            objectiveText.text = objectiveMessage + " (" + CurrencyManager.FormatCurrencyWithSprite(questSlot.quest.definition.reward) + ")";
            primaryButton.SetText(LocalizationHelper.GetLocalizedString("ACCEPT"));
            primaryButton.interactable = true;
            secondaryButton.SetText(LocalizationHelper.GetLocalizedString("DECLINE"));
            secondaryButton.interactable = true;

            primaryButton.onClick.RemoveAllListeners();
            primaryButton.onClick.AddListener(() =>
            {
                QuestManager.MaybeClaimQuest(questSlot);
            });
            // Decline is wired even when the secondary button is hidden, so it behaves correctly
            // once the status makes it visible.
            secondaryButton.onClick.RemoveAllListeners();
            secondaryButton.onClick.AddListener(() =>
            {
                QuestManager.MaybeDeclineQuest(questSlot);
            });
        }
    }

    private void Update()
    {
        // Runs every frame, but UpdateFillAmount returns early unless the slot is Filling.
        UpdateFillAmount();
    }

    //Updates the remainder of time to refill a new quest in cased we are spending time waiting between quests
    //Without this, we would just have a static image that would only update when a new quest is available.
    private void UpdateFillAmount()
    {
        if (questSlot == null || questSlot.status != QuestSlotStatus.Filling)
        {
            return;   
        }

        // The fill image and the countdown text are both taken from the slot's own fill timer.
        questFillProgressImage.fillAmount = questSlot.GetFillElapsedPct();
        
        string rechargingText = TimeFormatter.FormatTime(questSlot.GetFillRemainingSec());
        fillingText.text = LocalizationHelper.GetLocalizedString("FINDING_NEW_QUEST_TIME_LEFT",rechargingText);
    }
}
