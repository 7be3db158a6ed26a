/*
 * Runs the cycle of repeating quest slots held in the global data store. A slot waits in Filling
 * until its fill time elapses, then gets a randomly rolled quest and becomes Filled; the player
 * accepts it (Claimed) or declines it back to Filling. Progress reports flow through
 * AddObjectiveProgress to achievements and accepted quests, and claiming a completed quest pays
 * its reward and restarts the slot's fill timer. Achievement slots share the claim path, which
 * hands them to AchievementManager before the normal payout.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

public static class QuestManager
{
    /// <summary>
    /// OnQuestAdded fires when a slot receives a new quest, OnQuestUpdated on acceptance, decline
    /// or progress, and OnQuestRewardClaimed after payout.
    /// </summary>
    public static event Action<DataStoreQuestSlot> OnQuestAdded;
    public static event Action<DataStoreQuestSlot> OnQuestUpdated;
    public static event Action<DataStoreQuestSlot> OnQuestRewardClaimed;

    public static void ManageQuestSlots()
    {
        // Only grows the list: if the wanted count drops, slotsToAdd is negative and existing
        // slots are kept.
        int slotsToAdd = GetQuestSlots() - GlobalDataStore.ds.quests.Count;
        for (int i = 0; i < slotsToAdd; i++)
        {
            GlobalDataStore.ds.quests.Add(new DataStoreQuestSlot { fillStartGameTime = GlobalDataStore.ds.elapsedGameTime});
        }

        foreach (DataStoreQuestSlot slot in GlobalDataStore.ds.quests)
        {
            // Example: at QuestRefreshTime level 2 the quest arrives 180 * (1 - 0.18) = 147.6 s
            // after fillStartGameTime.
            if (slot.status == QuestSlotStatus.Filling && GlobalDataStore.ds.elapsedGameTime >= slot.fillStartGameTime + GetQuestSlotFillTimeSec())
            {
                slot.status = QuestSlotStatus.Filled;
                slot.quest = new Quest(RollQuestDefinition());
                OnQuestAdded?.Invoke(slot);
            }
        }
    }

    public static CurrencyAndValue GetMinimumQuestReward(int upgradeLevel)
    {
        // 1 + (upgradeLevel - 1) equals upgradeLevel, so level 0 gives a zero minimum and level 3
        // gives 3,000,000 times the ascension multiplier.
        BigDecimal baseReward = (BigDecimal)1000000 * AscensionManager.GetCurrentAscensionCoinMultiplier();
        return new CurrencyAndValue
        {
            value = baseReward * (1 + (upgradeLevel - 1)),
            currencyType = CurrencyType.Coins
        };
    }

    public static CurrencyAndValue GetMaximumQuestReward(int upgradeLevel)
    {
        // Example: level 1 gives 3,000,000 * 2 = 6,000,000 times the ascension coin multiplier.
        BigDecimal baseReward = (BigDecimal)3000000 * AscensionManager.GetCurrentAscensionCoinMultiplier();
        return new CurrencyAndValue
        {
            value = baseReward * (1 + upgradeLevel),
            currencyType = CurrencyType.Coins
        };
    }

    public static CurrencyAndValue GetQuestReward()
    {
        // With the poker-chip upgrade, 3% of rolls pay a single chip instead of coins.
        if (GlobalDataStore.ds.ascensionUpgrades.HasUpgrade(UpgradeKey.QuestPokerChipRareReward) && UnityEngine.Random.Range(0f, 1f) < 0.03f)
        {
            return new CurrencyAndValue
            {
                value = 1,
                currencyType = CurrencyType.PokerChips
            };
        }

        BigDecimal minimumReward = GetMinimumQuestReward(GlobalDataStore.ds.globalUpgrades.GetUpgradeLevel(UpgradeKey.QuestRewardImprovementLowerBound)).value;
        BigDecimal maximumReward = GetMaximumQuestReward(GlobalDataStore.ds.globalUpgrades.GetUpgradeLevel(UpgradeKey.QuestRewardImprovementUpperBound)).value;

        float position = UnityEngine.Random.Range(0f, 1f);
        BigDecimal totalRewardVariance = (maximumReward - minimumReward);

        // Linear interpolation between the two bounds by a uniform random position.
        return new CurrencyAndValue
        {
            value = minimumReward + (totalRewardVariance * (BigDecimal)(double)position),
            currencyType = CurrencyType.Coins
        };
    }

    public static float GetQuestSlotFillTimeSec(int upgradeLevel)
    {
        // Each level removes 9% of the 180 s base; nothing clamps the result.
        float fillTimeMultiplier = 1 - upgradeLevel * 0.09f;
        return 180 * fillTimeMultiplier;
    }

    public static float GetQuestSlotFillTimeSec()
    {
        return GetQuestSlotFillTimeSec(GlobalDataStore.ds.globalUpgrades.GetUpgradeLevel(UpgradeKey.QuestRefreshTime));
    }

    public static int GetQuestSlots(int lvl)
    {
        // Level 0 gives 1 slot, level 2 gives 5.
        return 1 + lvl * 2;
    }

    public static int GetQuestSlots()
    {
        // Without QuestUnlock no slots are wanted.
        if (!GlobalDataStore.ds.ascensionUpgrades.HasUpgrade(UpgradeKey.QuestUnlock)) return 0;
        return GetQuestSlots(GlobalDataStore.ds.ascensionUpgrades.GetUpgradeLevel(UpgradeKey.QuestSlots));
    }

    public static QuestDefinition RollQuestDefinition()
    {
        QuestObjectiveType objectiveType = RollQuestObjectiveType();

        QuestObjectiveDefinition objectiveDefinition = new()
        {
            questObjectiveType = objectiveType,
            amountRequired = RollObjectiveAmountRequired(objectiveType)
        };

        QuestDefinition questDefinition = new()
        {
            objectives = new List<QuestObjectiveDefinition>() { objectiveDefinition },
            reward = GetQuestReward()
        };

        return questDefinition;
    }

    public static void AddObjectiveProgress(QuestObjectiveType type, float amount = 1)
    {
        // Achievements receive the amount even when no quest matches.
        if (amount <= 0 || type == QuestObjectiveType.None) return;
        AchievementManager.MarkProgress(type, amount);
        foreach (DataStoreQuestSlot slot in GlobalDataStore.ds.quests)
        {
            // Only accepted, unpaid quests advance; Filled quests awaiting acceptance do not.
            if (slot.status != QuestSlotStatus.Claimed || slot.quest == null) continue;
            Quest quest = slot.quest;
            if (quest.isRewardClaimed) continue;

            bool changed = false;
            foreach (QuestObjective objective in quest.objectives)
            {
                if (objective.definition.questObjectiveType != type) continue;
                // Completed objectives are skipped so they raise no further update events;
                // AddProgress also clamps at the requirement.
                if (objective.IsComplete()) continue;
                objective.AddProgress(amount);
                changed = true;
            }
            if (changed)
            {
                OnQuestUpdated?.Invoke(slot);
            }
        }
    }

    public static bool CanClaimReward(DataStoreQuestSlot slot)
    {
        return
            slot.status == QuestSlotStatus.Claimed
            && slot.quest != null
            && slot.quest.IsComplete()
            && !slot.quest.isRewardClaimed;
    }

    public static bool MaybeClaimReward(DataStoreQuestSlot slot, Vector3 vfxPos)
    {
        // Achievement slots pass this check too, since AchievementManager builds them with Claimed
        // status and live progress.
        if (!CanClaimReward(slot)) return false;
        // Achievement slots are paid and advanced there and keep their Claimed status; true here
        // means no regular payout or refill.
        if (AchievementManager.MaybeClaimReward(slot, vfxPos)) return true;
        if (slot.quest.definition.reward.currencyType == CurrencyType.Coins)
        {
            VfxManager.instance.SpawnCoinBlastVfxWithPayout(vfxPos, slot.quest.definition.reward.value, true);
        }
        else
        {
            CurrencyManager.Get().AddCurrency(slot.quest.definition.reward);
        }
        // Marking the quest paid and resetting the slot to Filling restarts its refill timer from
        // now.
        slot.quest.isRewardClaimed = true;
        slot.status = QuestSlotStatus.Filling;
        slot.fillStartGameTime = GlobalDataStore.ds.elapsedGameTime;
        OnQuestRewardClaimed?.Invoke(slot);
        return true;
    }

    public static bool CanClaimQuest(DataStoreQuestSlot slot)
    {
        return slot.status == QuestSlotStatus.Filled;
    }

    public static bool MaybeClaimQuest(DataStoreQuestSlot slot)
    {
        if (!CanClaimQuest(slot)) return false;
        // From here on AddObjectiveProgress counts toward this quest.
        slot.status = QuestSlotStatus.Claimed;
        OnQuestUpdated?.Invoke(slot);
        return true;
    }

    public static bool MaybeDeclineQuest(DataStoreQuestSlot slot)
    {
        if (!CanClaimQuest(slot)) return false;
        slot.status = QuestSlotStatus.Filling;

        // If the quest decline upgrade is owned, the slot refills in half the usual time.
        if (GlobalDataStore.ds.globalUpgrades.GetUpgradeLevel(UpgradeKey.QuestDeclineCost) > 0)
        {
            // Example: with a 180 s fill time the start is set 90 s in the past, so the next quest
            // arrives 90 s from now.
            slot.fillStartGameTime = GlobalDataStore.ds.elapsedGameTime - (GetQuestSlotFillTimeSec() / 2);
        }
        else
        {
            slot.fillStartGameTime = GlobalDataStore.ds.elapsedGameTime;
        }
        OnQuestUpdated?.Invoke(slot);
        return true;
    }

    private static IEnumerable<Quest> GetActiveQuests()
    {
        // Accepted quests whose reward is still unpaid.
        return GlobalDataStore.ds.quests
            .Where(slot => slot.quest != null && slot.status == QuestSlotStatus.Claimed && !slot.quest.isRewardClaimed)
            .Select(x => x.quest);
    }

    private static QuestObjectiveType RollQuestObjectiveType()
    {
        // Only types that can be completed are rolled; the integer Random.Range upper bound is
        // exclusive, so every listed type can come up.
        QuestObjectiveType[] types = Enum.GetValues(typeof(QuestObjectiveType))
            .Cast<QuestObjectiveType>()
            .Where(v => v != QuestObjectiveType.None)
            .Where(x => QuestObjectiveDefinition.IsObjectiveCompletable(x))
            .ToArray();
        int randomIndex = UnityEngine.Random.Range(0, types.Length);

        return types[randomIndex];
    }

    public static float GetQuestObjectiveDifficultyMultiplier(int upgradeLevel)
    {
        // Level 0 gives 1; each level subtracts 0.09. A smaller multiplier raises the per-unit
        // time used below, so fewer units are required.
        return 1f - upgradeLevel * 0.09f;
    }

    public static float GetQuestObjectiveDifficultyMultiplier()
    {
        return GetQuestObjectiveDifficultyMultiplier(GlobalDataStore.ds.globalUpgrades.GetUpgradeLevel(UpgradeKey.QuestRequirementReduction));
    }

    private static float RollObjectiveAmountRequired(QuestObjectiveType objectiveType)
    {
        // Example: 5 s per unit at multiplier 1 gives floor(45/5) = 9 to ceil(90/5) = 18 units; at
        // multiplier 0.82 the unit time is about 6.1 s and the range becomes 7 to 15.
        float timePerObjective = QuestObjectiveDefinition.GetEstimatedTimeToCompleteOne(objectiveType) / GetQuestObjectiveDifficultyMultiplier();
        int minTimeRequired = 45;
        int maxTimeRequired = 90;

        // We want something that would take roughly 45-90 seconds to complete.
        int minAmountRequired = Mathf.Max(1, Mathf.FloorToInt(minTimeRequired / timePerObjective));
        int maxAmountRequired = Mathf.CeilToInt(maxTimeRequired / timePerObjective);

        // The integer upper bound is exclusive, hence the + 1 so the maximum can be rolled.
        return UnityEngine.Random.Range(minAmountRequired, maxAmountRequired + 1);
    }

    internal static int GetNumQuestsReadyForHandIn()
    {
        // Counts accepted, unpaid quests whose objectives are all met.
        return GetActiveQuests()
            .Where(x => x.IsComplete())
            .Count();
    }

    internal static int GetNumPendingQuests()
    {
        // Counts slots holding a quest not yet accepted or declined.
        return GlobalDataStore.ds.quests
            .Where(x => x.quest != null && x.status == QuestSlotStatus.Filled)
            .Count();
    }
}
