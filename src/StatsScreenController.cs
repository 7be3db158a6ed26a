/*
 * Fills the stats screen each time it is enabled: up to five best hands, then one row per
 * displayable hand type. Rows are instantiated from prefabs on demand and kept in lists, so these
 * pools only grow, and rows beyond the current count are deactivated rather than destroyed. A hand
 * type is shown when it is unlocked or has recorded stats, except None and IGNORED_TYPES, ordered
 * by ascending base score.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Populates the stats screen with the player's personal best hands and
/// aggregated statistics per hand type.
/// </summary>
public class StatsScreenController : MonoBehaviour
{
    [Header("Top Hands")] public Transform topHandsContainer;
    public StatsTopHandRowController topHandRowPrefab;

    [Header("Hand Type Stats")] public Transform handTypeStatsContainer;
    public HandTypeStatsRowController handTypeStatsRowPrefab;

    /// <summary>
    /// Hand types gated behind an ascension upgrade; types absent from this map count as unlocked.
    /// </summary>
    static readonly Dictionary<HandType, UpgradeKey> HAND_TYPE_UNLOCKS = new Dictionary<HandType, UpgradeKey>
    {
        { HandType.Straight6, UpgradeKey.UnlockStraight6 },
        { HandType.Straight7, UpgradeKey.UnlockStraight7 },
        { HandType.Flush6, UpgradeKey.UnlockFlush6 },
        { HandType.Flush7, UpgradeKey.UnlockFlush7 },
        { HandType.FiveOfAKind, UpgradeKey.UnlockFiveOfAKind },
        { HandType.SixOfAKind, UpgradeKey.UnlockSixOfAKind },
        { HandType.SevenOfAKind, UpgradeKey.UnlockSevenOfAKind },
        { HandType.StraightFlush6, UpgradeKey.UnlockStraightFlush6 },
        { HandType.StraightFlush7, UpgradeKey.UnlockStraightFlush7 },
        { HandType.ThreePairs, UpgradeKey.UnlockThreePairs },
        { HandType.TwoThreeOfAKinds, UpgradeKey.UnlockTwoThreeOfAKinds },
        { HandType.FullerHouse, UpgradeKey.UnlockFullerHouse },
    };

    /// <summary>
    /// Left out of the hand-type stats even when stats were recorded for them.
    /// </summary>
    static readonly HashSet<HandType> IGNORED_TYPES = new HashSet<HandType>
    {
        HandType.Straight4,
        HandType.Straight3,
        HandType.Flush4,
        HandType.Flush3
    };

    readonly List<StatsTopHandRowController> topHandRows = new List<StatsTopHandRowController>();
    readonly List<HandTypeStatsRowController> handTypeRows = new List<HandTypeStatsRowController>();

    void OnEnable()
    {
        Bind();
    }

    void Bind()
    {
        BindTopHands();
        BindHandStats();
    }

    void BindTopHands()
    {
        // Highest score first, equal scores by ascending earnedGameTime, then only the first five
        // are kept.
        var orderedHands = GlobalDataStore.ds.bestHands
            .OrderByDescending(result => result.score)
            .ThenBy(result => result.earnedGameTime)
            .Take(5)
            .ToList();

        EnsureTopHandRowCount(orderedHands.Count);

        // Loops over every pooled row, not just the needed ones, so rows left over from an earlier
        // longer list are hidden.
        for (int i = 0; i < topHandRows.Count; i++)
        {
            bool shouldShow = i < orderedHands.Count;
            topHandRows[i].gameObject.SetActive(shouldShow);
            if (shouldShow)
            {
                topHandRows[i].Bind(orderedHands[i]);
            }
        }
    }

    void EnsureTopHandRowCount(int desiredCount)
    {
        while (topHandRows.Count < desiredCount)
        {
            StatsTopHandRowController row = Instantiate(topHandRowPrefab, topHandsContainer);
            topHandRows.Add(row);
        }
    }

    void BindHandStats()
    {
        // Hand-type stats are skipped entirely if the container or prefab isn't assigned.
        if (handTypeStatsContainer == null || handTypeStatsRowPrefab == null)
        {
            return;
        }

        var handTypesToDisplay = GetHandTypesToDisplay();
        EnsureHandTypeRowCount(handTypesToDisplay.Count);

        for (int i = 0; i < handTypeRows.Count; i++)
        {
            bool shouldShow = i < handTypesToDisplay.Count;
            handTypeRows[i].gameObject.SetActive(shouldShow);

            if (!shouldShow)
            {
                continue;
            }

            HandType handType = handTypesToDisplay[i];
            // TryGetValue leaves stats null for a type shown only because it is unlocked; Bind
            // substitutes an empty instance.
            GlobalDataStore.ds.handTypeStats.TryGetValue(handType, out var stats);
            handTypeRows[i].Bind(handType, stats);
        }
    }

    void EnsureHandTypeRowCount(int desiredCount)
    {
        while (handTypeRows.Count < desiredCount)
        {
            HandTypeStatsRowController row = Instantiate(handTypeStatsRowPrefab, handTypeStatsContainer);
            handTypeRows.Add(row);
        }
    }

    static List<HandType> GetHandTypesToDisplay()
    {
        var dataStore = GlobalDataStore.ds;
        // Enumerates every HandType value, so a locked type still appears if stats were recorded
        // for it.
        return System.Enum.GetValues(typeof(HandType))
            .Cast<HandType>()
            .Where(handType => handType != HandType.None)
            .Where(handType => IsHandTypeUnlocked(handType) ||
                               dataStore.handTypeStats.ContainsKey(handType))
            .Where(handType => !IGNORED_TYPES.Contains(handType))
            .OrderBy(handType => HandEvaluator.GetBaseHandScore(handType))
            .ToList();
    }

    static bool IsHandTypeUnlocked(HandType handType)
    {
        // Types without an unlock entry return true; the rest depend on the player's ascension
        // upgrades.
        if (!HAND_TYPE_UNLOCKS.TryGetValue(handType, out var unlockKey))
        {
            return true;
        }

        return GlobalDataStore.ds.ascensionUpgrades.HasUpgrade(unlockKey);
    }
}
