/*
 * Tracks a permanent progress total per objective type in the global data store and turns it into
 * a ladder of up to 100 tiers whose requirements and coin payouts grow geometrically. Progress
 * only counts once the UnlockAchievements ascension upgrade is owned. For display and claiming,
 * each type's current tier is wrapped in a synthetic quest slot built on the fly from the stored
 * total and claim count, so only those two numbers are persisted. Claiming pays the tier and
 * increments the claim count, which moves the type to its next tier, and subscribers are notified
 * after each change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// An alternative system to quests. Limited sequential tiers with high nonadjustable difficulty.
/// Mirrors the QuestManager API shape so UI can follow the same patterns.
/// </summary>
public static class AchievementManager
{
    /// <summary>
    /// Raised with the affected objective type after progress is added or a tier is claimed, never
    /// on reads.
    /// </summary>
    public static event Action<QuestObjectiveType> AchievementsUpdated;

    private static void RaiseAchievementsUpdated(QuestObjectiveType type)
    {
        AchievementsUpdated?.Invoke(type);
    }

    /// <summary>
    /// Highest tier index; a type whose start tier is above 1 gets fewer than this many claimable
    /// tiers.
    /// </summary>
    public static readonly int NUM_TIERS = 100;
    /// <summary>
    /// Each tier's target time is the previous one times this, so tier 3 targets 60 * 1.5 * 1.5 =
    /// 135 seconds before the requirement multiplier.
    /// </summary>
    public static readonly float TIER_TIME_MULTIPLIER = 1.5f;
    public static readonly float BASE_TIER_TIME_SEC = 60f;
    /// <summary>
    /// Base payout (tier 1) before upgrades. Spec: 500K coins.
    /// </summary>
    public static readonly BigDecimal BASE_REWARD = 500000;
    /// <summary>
    /// Per upgrade level, the target time drops by this fraction of the original: level 2 gives a
    /// multiplier of 1 - 0.45 = 0.55.
    /// </summary>
    private const float REQUIREMENT_REDUCTION_PER_LEVEL = 0.225f;
    /// <summary>
    /// Each upgrade level adds BASE_REWARD * this fraction on top of the base.
    /// </summary>
    private const float BASE_REWARD_BONUS_PER_LEVEL = 0.625f;
    /// <summary>
    /// Coin payout grows by this factor per tier above the first, so tier 3 pays the base times
    /// 2.25.
    /// </summary>
    public static readonly float REWARD_MULTIPLIER = 1.5f;

    /// <summary>
    /// Permanent system-wide progress tracking. Gated behind UnlockAchievements.
    /// Called from QuestManager.AddObjectiveProgress.
    /// </summary>
    public static void MarkProgress(QuestObjectiveType type, float amount = 1f)
    {
        // Zero or negative amounts and the None type are ignored.
        if (type == QuestObjectiveType.None || amount <= 0f)
        {
            return;
        }
        if (!AreAchievementsUnlocked())
        {
            return;
        }
        EnsureEntry(type);
        // Once every available tier is claimed the total is frozen and further progress is
        // dropped.
        if (IsCompletedAllTiers(type))
        {
            return;
        }
        // The total is cumulative and never reset by a claim; tier requirements are cumulative
        // sums to match.
        GetEntry(type).totalProgress += amount;
        RaiseAchievementsUpdated(type);
    }

    public static bool CanClaim(QuestObjectiveType questObjectiveType)
    {
        if (!AreAchievementsUnlocked())
        {
            return false;
        }
        // The synthetic slot is marked Claimed and carries the stored progress, so the quest rule
        // reduces to progress >= the current tier's requirement.
        DataStoreQuestSlot quest = BuildAchievementQuest(questObjectiveType, GetCurrentTier(questObjectiveType));
        return QuestManager.CanClaimReward(quest);
    }

    /// <summary>
    /// Pays out the current tier for an active achievement slot if its progress requirement is met,
    /// then advances the entry so the slot's next Refresh shows the next difficulty. No-op for other slot types.
    /// Mirrors QuestManager.MaybeClaimReward.
    /// </summary>
    public static bool MaybeClaimReward(DataStoreQuestSlot questSlot, Vector3 vfxPos)
    {
        if (questSlot.questType != QuestType.Achievement)
        {
            return false;
        }
        if (!AreAchievementsUnlocked())
        {
            return false;
        }
        // Achievement slots are built with exactly one objective, so its type identifies the
        // stored entry.
        QuestObjectiveType type = questSlot.quest.objectives[0].definition.questObjectiveType;
        EnsureEntry(type);
        if (IsCompletedAllTiers(type))
        {
            return false;
        }
        int tier = GetCurrentTier(type);
        float required = GetAmountRequiredForTier(type, tier);
        // Compared against the live stored total rather than the slot's copied progress, so a slot
        // built earlier still claims against current state.
        if (GetProgress(type) < required)
        {
            return false;
        }
        CurrencyAndValue reward = GetRewardForTier(tier);
        // GetRewardForTier only yields coins, which are paid through the coin-blast effect; other
        // currencies would be added directly.
        if (reward.currencyType == CurrencyType.Coins)
        {
            VfxManager.instance.SpawnCoinBlastVfxWithPayout(vfxPos, reward.value, true);
        }
        else
        {
            CurrencyManager.Get().AddCurrency(reward);
        }
        // Incrementing the claim count is what advances GetCurrentTier; progress is left intact
        // because the next requirement includes all earlier tiers.
        GetEntry(type).claimedTiers++;
        RaiseAchievementsUpdated(type);
        return true;
    }

    /// <summary>
    /// Returns one synthetic achievement slot per objective type that currently has an unclaimed tier, in enum order.
    /// </summary>
    public static IEnumerable<DataStoreQuestSlot> GetCurrentAchievements()
    {
        if (!AreAchievementsUnlocked())
        {
            return Enumerable.Empty<DataStoreQuestSlot>();
        }
        // Evaluated lazily, so each enumeration rebuilds slots from current state; types with all
        // tiers claimed drop out as null.
        return Enum.GetValues(typeof(QuestObjectiveType))
            .Cast<QuestObjectiveType>()
            .Where(v => v != QuestObjectiveType.None)
            .Select(GetCurrentAchievement)
            .Where(q => q != null);
    }

    public static DataStoreQuestSlot GetCurrentAchievement(QuestObjectiveType type)
    {
        if (!AreAchievementsUnlocked())
        {
            return null;
        }
        // Creates the entry on first read so a type with no recorded progress still shows its
        // first tier at zero.
        EnsureEntry(type);
        if (IsCompletedAllTiers(type))
        {
            return null;
        }
        return BuildAchievementQuest(type, GetCurrentTier(type));
    }

    private static float GetProgress(QuestObjectiveType type)
    {
        return GetEntry(type).totalProgress;
    }

    private static DataStoreQuestSlot BuildAchievementQuest(QuestObjectiveType type, int tier)
    {
        // The definition is rebuilt on every call, so upgrade levels and the ascension multiplier
        // apply immediately.
        QuestObjectiveDefinition objectiveDefinition = new()
        {
            questObjectiveType = type,
            amountRequired = GetAmountRequiredForTier(type, tier),
        };
        QuestDefinition questDefinition = new()
        {
            objectives = new List<QuestObjectiveDefinition>() { objectiveDefinition },
            reward = GetRewardForTier(tier),
        };
        // The Quest constructor first adds zero-progress objectives from the definition; this
        // initializer runs after it and replaces that list with one carrying the stored total.
        Quest quest = new(questDefinition)
        {
            objectives = new List<QuestObjective>()
            {
                new QuestObjective
                {
                    definition = objectiveDefinition,
                    progress = GetProgress(type),
                }
            },
            isRewardClaimed = false,
        };
        // Claimed is the status QuestManager treats as an accepted, in-progress quest, which lets
        // CanClaimReward and the claim path accept this slot.
        return new DataStoreQuestSlot
        {
            quest = quest,
            status = QuestSlotStatus.Claimed,
            questType = QuestType.Achievement,
        };
    }

    private static CurrencyAndValue GetRewardForTier(int tier)
    {
        // Example: tier 1 pays the base reward, tier 3 pays base * 1.5^2 = base * 2.25.
        BigDecimal value = GetBaseReward() * BigDecimal.Pow(REWARD_MULTIPLIER, tier - 1);
        return new CurrencyAndValue { value = value, currencyType = CurrencyType.Coins };
    }


    private static float GetAmountRequiredForTier(QuestObjectiveType type, int tier)
    {
        // Clamped to a tiny positive value so the division below cannot be by zero.
        float estimatedTimePerObjective = Mathf.Max(
            QuestObjectiveDefinition.GetEstimatedTimeToCompleteOne(type),
            0.0001f);
        int startTier = GetStartTier(type);
        float targetTime = 0f;
        float requirementMultiplier = GetRequirementMultiplier();
        // Sums scaled target times from the type's start tier up to the requested tier. Example:
        // 10 s per unit, multiplier 1, start tier 1: tier 2 needs ceil((60 + 90) / 10) = 15.
        for (int i = startTier; i <= tier; i++)
        {
            targetTime += GetTargetTimeForTier(i) * requirementMultiplier;
        }
        // Rounded up and at least 1, so every tier asks for one or more units.
        return Mathf.Max(1f, Mathf.Ceil(targetTime / estimatedTimePerObjective));
    }

    private static float GetTargetTimeForTier(int tier)
    {
        // Computes 60 * 1.5^(tier - 1) by repeated multiplication; tier 1 or lower returns 60.
        float time = BASE_TIER_TIME_SEC;
        for (int i = 1; i < tier; i++)
        {
            time *= TIER_TIME_MULTIPLIER;
        }
        return time;
    }

    private static int GetStartTier(QuestObjectiveType type)
    {
        float estimatedTimePerObjective = Mathf.Max(
            QuestObjectiveDefinition.GetEstimatedTimeToCompleteOne(type),
            0.0001f);
        // Skips tiers whose scaled target time is shorter than one unit takes. Example: 200 s per
        // unit, multiplier 1: 60, 90 and 135 fall below 200 but 202.5 does not, so the start tier
        // is 4.
        int tier = 1;
        float requirementMultiplier = GetRequirementMultiplier();
        while (
            tier <= NUM_TIERS
            && GetTargetTimeForTier(tier) * requirementMultiplier < estimatedTimePerObjective
        )
        {
            tier++;
        }
        // If every tier is skipped the loop ends at 101, which the clamp turns into 100, leaving
        // one tier.
        return Mathf.Clamp(tier, 1, NUM_TIERS);
    }

    private static void EnsureEntry(QuestObjectiveType type)
    {
        // Entries live in the global save data; a missing key gets a fresh default entry.
        Dictionary<QuestObjectiveType, DataStoreAchievementProgress> dict = GlobalDataStore.ds.achievementsByObjective;
        if (!dict.ContainsKey(type))
        {
            dict[type] = new DataStoreAchievementProgress();
        }
    }

    private static DataStoreAchievementProgress GetEntry(QuestObjectiveType type)
    {
        EnsureEntry(type);
        return GlobalDataStore.ds.achievementsByObjective[type];
    }

    private static int GetCurrentTier(QuestObjectiveType type)
    {
        DataStoreAchievementProgress entry = GetEntry(type);
        int startTier = GetStartTier(type);
        // The start tier is recomputed on each call, so a change in the requirement multiplier can
        // shift which tier a type is on.
        return Mathf.Clamp(startTier + entry.claimedTiers, startTier, NUM_TIERS);
    }

    private static int GetAvailableTierCount(QuestObjectiveType type)
    {
        int startTier = GetStartTier(type);
        // Example: start tier 4 leaves 100 - 4 + 1 = 97 tiers.
        return Mathf.Max(0, NUM_TIERS - startTier + 1);
    }

    private static bool IsCompletedAllTiers(QuestObjectiveType type)
    {
        // Claims are compared to the available count rather than NUM_TIERS because tiers below the
        // start tier are never offered.
        return GetEntry(type).claimedTiers >= GetAvailableTierCount(type);
    }

    public static BigDecimal GetBaseReward(int upgradeLevel)
    {
        // Example: level 2 gives 1 + 0.625 * 2 = 2.25, so 1,125,000 coins before the ascension
        // coin multiplier.
        float multiplier = 1f + BASE_REWARD_BONUS_PER_LEVEL * upgradeLevel;
        return BASE_REWARD
            * (BigDecimal)(double)multiplier
            * AscensionManager.GetCurrentAscensionCoinMultiplier();
    }

    public static BigDecimal GetBaseReward()
    {
        return GetBaseReward(
            GlobalDataStore.ds.ascensionUpgrades.GetUpgradeLevel(UpgradeKey.AchievementBasePayout)
        );
    }

    public static float GetRequirementMultiplier(int upgradeLevel)
    {
        // Level 0 gives 1; each level subtracts 0.225 with no clamp here.
        return 1f - REQUIREMENT_REDUCTION_PER_LEVEL * upgradeLevel;
    }

    public static float GetRequirementMultiplier()
    {
        return GetRequirementMultiplier(
            GlobalDataStore.ds.ascensionUpgrades.GetUpgradeLevel(UpgradeKey.AchievementRequirementReduction)
        );
    }

    public static float GetRequirementReductionPercent(int upgradeLevel)
    {
        // Clamped to 0..1; level 2 reports 0.45.
        return Mathf.Clamp01(1f - GetRequirementMultiplier(upgradeLevel));
    }

    public static float GetRequirementReductionPercent()
    {
        return GetRequirementReductionPercent(
            GlobalDataStore.ds.ascensionUpgrades.GetUpgradeLevel(UpgradeKey.AchievementRequirementReduction)
        );
    }

    private static bool AreAchievementsUnlocked()
    {
        // MarkProgress, the claim methods and the slot getters all check this, so nothing is
        // recorded, shown or paid before the upgrade is owned.
        return GlobalDataStore.ds.ascensionUpgrades.HasUpgrade(UpgradeKey.UnlockAchievements);
    }
}
