/*
 * Describes one quest objective as a type plus a required amount, serialized with MessagePack, and
 * turns it into localized text, a per-type effort figure and an availability check. Each of the
 * four lookups is a switch over QuestObjectiveType. Two pick localization keys that
 * LocalizationHelper formats with the amounts, one returns a fixed float per type, and one tests
 * upgrade ownership in GlobalDataStore. The switches are independent, so a new objective type
 * needs an arm in every one; otherwise it falls to the discard arm, which gives a NONE key, 1f and
 * true.
 */
using MessagePack;

/// <summary>
/// MessagePackObject with Key attributes defines the MessagePack layout, while System.Serializable
/// lets Unity serialize the same two public fields.
/// </summary>
[MessagePackObject()]
[System.Serializable()]
public class QuestObjectiveDefinition
{
    /// <summary>
    /// MessagePack stores members by these integer keys, so renumbering or reusing a key changes
    /// how previously serialized objectives are read back.
    /// </summary>
    [Key(0)]
    public QuestObjectiveType questObjectiveType;

    /// <summary>
    /// A float, so fractional amounts are possible; it is the format argument of the pre-accept
    /// text and the second argument of the progress text.
    /// </summary>
    [Key(1)]
    public float amountRequired;

    /// <summary>
    /// Builds the text shown before the objective is taken: the objective type selects a key ending
    /// in _PRE and amountRequired is passed to the localized string, e.g. ScorePair with
    /// amountRequired 3 looks up QO_SCORE_PAIR_PRE with 3.
    /// </summary>
    public string ToPreAcceptString()
    {
        // Every named arm follows the same pattern, QO_ plus the type in upper snake case plus
        // _PRE. The discard arm catches any value without an arm, including values outside the
        // declared enum members, and yields QO_NONE_PRE so the lookup still gets a key.
        string stringId = questObjectiveType switch
        {
            QuestObjectiveType.FlipHand => "QO_FLIP_HAND_PRE",
            QuestObjectiveType.SpinGlobe => "QO_SPIN_GLOBE_PRE",
            QuestObjectiveType.TriggerMask => "QO_TRIGGER_MASK_PRE",
            QuestObjectiveType.TriggerJackInTheBox => "QO_TRIGGER_JACK_IN_THE_BOX_PRE",
            QuestObjectiveType.TriggerBirdhouse => "QO_TRIGGER_BIRDHOUSE_PRE",
            QuestObjectiveType.TriggerHorn => "QO_TRIGGER_HORN_PRE",
            QuestObjectiveType.SpinPlanetarium => "QO_SPIN_PLANETARIUM_PRE",
            QuestObjectiveType.TriggerMonkey => "QO_TRIGGER_MONKEY_PRE",
            QuestObjectiveType.TriggerDarts => "QO_TRIGGER_DARTS_PRE",
            QuestObjectiveType.TriggerConfetti => "QO_TRIGGER_CONFETTI_PRE",
            QuestObjectiveType.SpinCrystalBall => "QO_SPIN_CRYSTAL_BALL_PRE",
            QuestObjectiveType.ScoreHighCard => "QO_SCORE_HIGH_CARD_PRE",
            QuestObjectiveType.ScorePair => "QO_SCORE_PAIR_PRE",
            QuestObjectiveType.ScoreTwoPair => "QO_SCORE_TWO_PAIR_PRE",
            QuestObjectiveType.ScoreThreeOfAKind => "QO_SCORE_THREE_OF_A_KIND_PRE",
            QuestObjectiveType.ScoreStraight => "QO_SCORE_STRAIGHT_PRE",
            QuestObjectiveType.ScoreFlush => "QO_SCORE_FLUSH_PRE",
            QuestObjectiveType.ScoreFullHouse => "QO_SCORE_FULL_HOUSE_PRE",
            QuestObjectiveType.ScoreFourOfAKind => "QO_SCORE_FOUR_OF_A_KIND_PRE",
            QuestObjectiveType.ScoreStraightFlush => "QO_SCORE_STRAIGHT_FLUSH_PRE",
            QuestObjectiveType.ScoreRoyalFlush => "QO_SCORE_ROYAL_FLUSH_PRE",
            QuestObjectiveType.CompleteAnyExpedition => "QO_COMPLETE_ANY_EXPEDITION_PRE",
            QuestObjectiveType.CompleteExplorationExpedition => "QO_COMPLETE_EXPLORATION_EXPEDITION_PRE",
            QuestObjectiveType.CompleteDestructionExpedition => "QO_COMPLETE_DESTRUCTION_EXPEDITION_PRE",
            QuestObjectiveType.AddCardToDeck => "QO_ADD_CARD_TO_DECK_PRE",
            QuestObjectiveType.RemoveCardFromDeck => "QO_REMOVE_CARD_FROM_DECK_PRE",
            QuestObjectiveType.DiscoverCard => "QO_DISCOVER_CARD_PRE",
            QuestObjectiveType.DiscoverUncommonCard => "QO_DISCOVER_UNCOMMON_CARD_PRE",
            QuestObjectiveType.DiscoverRareCard => "QO_DISCOVER_RARE_CARD_PRE",
            QuestObjectiveType.DiscoverEpicCard => "QO_DISCOVER_EPIC_CARD_PRE",
            QuestObjectiveType.DiscoverLegendaryCard => "QO_DISCOVER_LEGENDARY_CARD_PRE",
            QuestObjectiveType.DiscoverWildcardValueCard => "QO_DISCOVER_WILDCARD_VALUE_CARD_PRE",
            QuestObjectiveType.DiscoverWildcardValueSuit => "QO_DISCOVER_WILDCARD_VALUE_SUIT_PRE",
            QuestObjectiveType.FlipCard => "QO_FLIP_CARD_PRE",
            QuestObjectiveType.CompleteMergeExpedition => "QO_COMPLETE_MERGE_EXPEDITION_PRE",
            QuestObjectiveType.MergeCards => "QO_MERGE_CARDS_PRE",
            QuestObjectiveType.MergeUncommonCards => "QO_MERGE_UNCOMMON_CARDS_PRE",
            QuestObjectiveType.MergeRareCards => "QO_MERGE_RARE_CARDS_PRE",
            QuestObjectiveType.MergeEpicCards => "QO_MERGE_EPIC_CARDS_PRE",
            QuestObjectiveType.MergeLegendaryCards => "QO_MERGE_LEGENDARY_CARDS_PRE",
            QuestObjectiveType.MergeMythicCards => "QO_MERGE_MYTHIC_CARDS_PRE",
            QuestObjectiveType.MergeRelicCards => "QO_MERGE_RELIC_CARDS_PRE",
            QuestObjectiveType.MergeHighestValueUpgraded => "QO_MERGE_HIGHEST_VALUE_UPGRADED_PRE",
            QuestObjectiveType.MergeSuitPromoted => "QO_MERGE_SUIT_PROMOTED_PRE",
            _ => "QO_NONE_PRE",
        };
        // Whether and where amountRequired appears in the result depends on the localized string
        // stored under the key, not on this code.
        return LocalizationHelper.GetLocalizedString(stringId, amountRequired);
    }

    /// <summary>
    /// Same mapping as ToPreAcceptString but with _PROGRESS keys; progress is the caller's current
    /// amount and is not clamped or checked against amountRequired here.
    /// </summary>
    public string ToProgressString(float progress)
    {
        // Kept separate from the _PRE switch, so both must list the same types; a type present in
        // one and missing from the other gets real text in one place and the NONE fallback in the
        // other.
        string stringId = questObjectiveType switch
        {
            QuestObjectiveType.FlipHand => "QO_FLIP_HAND_PROGRESS",
            QuestObjectiveType.SpinGlobe => "QO_SPIN_GLOBE_PROGRESS",
            QuestObjectiveType.TriggerMask => "QO_TRIGGER_MASK_PROGRESS",
            QuestObjectiveType.TriggerJackInTheBox => "QO_TRIGGER_JACK_IN_THE_BOX_PROGRESS",
            QuestObjectiveType.TriggerBirdhouse => "QO_TRIGGER_BIRDHOUSE_PROGRESS",
            QuestObjectiveType.TriggerHorn => "QO_TRIGGER_HORN_PROGRESS",
            QuestObjectiveType.SpinPlanetarium => "QO_SPIN_PLANETARIUM_PROGRESS",
            QuestObjectiveType.TriggerMonkey => "QO_TRIGGER_MONKEY_PROGRESS",
            QuestObjectiveType.TriggerDarts => "QO_TRIGGER_DARTS_PROGRESS",
            QuestObjectiveType.TriggerConfetti => "QO_TRIGGER_CONFETTI_PROGRESS",
            QuestObjectiveType.SpinCrystalBall => "QO_SPIN_CRYSTAL_BALL_PROGRESS",
            QuestObjectiveType.ScoreHighCard => "QO_SCORE_HIGH_CARD_PROGRESS",
            QuestObjectiveType.ScorePair => "QO_SCORE_PAIR_PROGRESS",
            QuestObjectiveType.ScoreTwoPair => "QO_SCORE_TWO_PAIR_PROGRESS",
            QuestObjectiveType.ScoreThreeOfAKind => "QO_SCORE_THREE_OF_A_KIND_PROGRESS",
            QuestObjectiveType.ScoreStraight => "QO_SCORE_STRAIGHT_PROGRESS",
            QuestObjectiveType.ScoreFlush => "QO_SCORE_FLUSH_PROGRESS",
            QuestObjectiveType.ScoreFullHouse => "QO_SCORE_FULL_HOUSE_PROGRESS",
            QuestObjectiveType.ScoreFourOfAKind => "QO_SCORE_FOUR_OF_A_KIND_PROGRESS",
            QuestObjectiveType.ScoreStraightFlush => "QO_SCORE_STRAIGHT_FLUSH_PROGRESS",
            QuestObjectiveType.ScoreRoyalFlush => "QO_SCORE_ROYAL_FLUSH_PROGRESS",
            QuestObjectiveType.CompleteAnyExpedition => "QO_COMPLETE_ANY_EXPEDITION_PROGRESS",
            QuestObjectiveType.CompleteExplorationExpedition => "QO_COMPLETE_EXPLORATION_EXPEDITION_PROGRESS",
            QuestObjectiveType.CompleteDestructionExpedition => "QO_COMPLETE_DESTRUCTION_EXPEDITION_PROGRESS",
            QuestObjectiveType.AddCardToDeck => "QO_ADD_CARD_TO_DECK_PROGRESS",
            QuestObjectiveType.RemoveCardFromDeck => "QO_REMOVE_CARD_FROM_DECK_PROGRESS",
            QuestObjectiveType.DiscoverCard => "QO_DISCOVER_CARD_PROGRESS",
            QuestObjectiveType.DiscoverUncommonCard => "QO_DISCOVER_UNCOMMON_CARD_PROGRESS",
            QuestObjectiveType.DiscoverRareCard => "QO_DISCOVER_RARE_CARD_PROGRESS",
            QuestObjectiveType.DiscoverEpicCard => "QO_DISCOVER_EPIC_CARD_PROGRESS",
            QuestObjectiveType.DiscoverLegendaryCard => "QO_DISCOVER_LEGENDARY_CARD_PROGRESS",
            QuestObjectiveType.DiscoverWildcardValueCard => "QO_DISCOVER_WILDCARD_VALUE_CARD_PROGRESS",
            QuestObjectiveType.DiscoverWildcardValueSuit => "QO_DISCOVER_WILDCARD_VALUE_SUIT_PROGRESS",
            QuestObjectiveType.FlipCard => "QO_FLIP_CARD_PROGRESS",
            QuestObjectiveType.CompleteMergeExpedition => "QO_COMPLETE_MERGE_EXPEDITION_PROGRESS",
            QuestObjectiveType.MergeCards => "QO_MERGE_CARDS_PROGRESS",
            QuestObjectiveType.MergeUncommonCards => "QO_MERGE_UNCOMMON_CARDS_PROGRESS",
            QuestObjectiveType.MergeRareCards => "QO_MERGE_RARE_CARDS_PROGRESS",
            QuestObjectiveType.MergeEpicCards => "QO_MERGE_EPIC_CARDS_PROGRESS",
            QuestObjectiveType.MergeLegendaryCards => "QO_MERGE_LEGENDARY_CARDS_PROGRESS",
            QuestObjectiveType.MergeMythicCards => "QO_MERGE_MYTHIC_CARDS_PROGRESS",
            QuestObjectiveType.MergeRelicCards => "QO_MERGE_RELIC_CARDS_PROGRESS",
            QuestObjectiveType.MergeHighestValueUpgraded => "QO_MERGE_HIGHEST_VALUE_UPGRADED_PROGRESS",
            QuestObjectiveType.MergeSuitPromoted => "QO_MERGE_SUIT_PROMOTED_PROGRESS",
            _ => "QO_NONE_PROGRESS",
        };
        // Passes progress before amountRequired, so the localized string sees them as its first
        // and second arguments; e.g. progress 2 with amountRequired 5 supplies 2 and then 5.
        return LocalizationHelper.GetLocalizedString(stringId, progress, amountRequired);
    }

    /// <summary>
    /// Looks up this objective's own type in the static table; amountRequired is not used, so the
    /// value is the same whatever amount the objective requires.
    /// </summary>
    public float GetEstimatedTimeToCompleteOne()
    {
        return GetEstimatedTimeToCompleteOne(questObjectiveType);
    }

    /// <summary>
    /// Static so callers holding only a QuestObjectiveType, without a definition, can read the same
    /// table.
    /// </summary>
    public static float GetEstimatedTimeToCompleteOne(QuestObjectiveType questObjectiveType)
    {
        // Returns a fixed positive float per type; the unit is not stated here. Several entries
        // are written as quotients and evaluate to: 24f/24f = 1, 24f/12f = 2, 24f/5f = 4.8, 24f/1
        // = 24 (the int 1 is converted to float), 24f/0.3f = 80, 24f/0.15f ≈ 160, 24f/0.1f = 240,
        // 24f/0.03f = 800, 24f/0.015f = 1600, 24f/0.005f = 4800 and 24f/0.0001f = 240000. Because
        // the divisors are float literals, these results carry float rounding and sit close to
        // those values rather than exactly on them. Unlisted types return 1f.
        return questObjectiveType switch
        {
            QuestObjectiveType.FlipHand => 0.3f,
            QuestObjectiveType.SpinGlobe => 0.25f,
            QuestObjectiveType.TriggerMask => 5.2f,
            QuestObjectiveType.TriggerJackInTheBox => 24f,
            QuestObjectiveType.TriggerBirdhouse => 6f,
            QuestObjectiveType.TriggerHorn => 24f / 24f,
            QuestObjectiveType.SpinPlanetarium => 1.33f,
            QuestObjectiveType.TriggerMonkey => 11f,
            QuestObjectiveType.TriggerDarts => 6f,
            QuestObjectiveType.TriggerConfetti => 24f / 12f,
            QuestObjectiveType.SpinCrystalBall => 24f / 24f,
            QuestObjectiveType.ScoreHighCard => 0.6f,
            QuestObjectiveType.ScorePair => 0.5f,
            QuestObjectiveType.ScoreTwoPair => 0.888f,
            QuestObjectiveType.ScoreThreeOfAKind => 4.14f,
            QuestObjectiveType.ScoreStraight => 4.329f,
            QuestObjectiveType.ScoreFlush => 6.6f,
            QuestObjectiveType.ScoreFullHouse => 7.69f,
            QuestObjectiveType.ScoreFourOfAKind => 117f,
            QuestObjectiveType.ScoreStraightFlush => 714f,
            QuestObjectiveType.ScoreRoyalFlush => 6250f,
            QuestObjectiveType.CompleteAnyExpedition => 24f,
            QuestObjectiveType.CompleteExplorationExpedition => 24f,
            QuestObjectiveType.CompleteDestructionExpedition => 24f,
            QuestObjectiveType.AddCardToDeck => 24f,
            QuestObjectiveType.RemoveCardFromDeck => 24f,
            QuestObjectiveType.DiscoverCard => 24f / 5f,
            QuestObjectiveType.DiscoverUncommonCard => 14.401441f,
            QuestObjectiveType.DiscoverRareCard => 24f / 1,
            QuestObjectiveType.DiscoverEpicCard => 53.333332f,
            QuestObjectiveType.DiscoverLegendaryCard => 160.00002f,
            QuestObjectiveType.DiscoverWildcardValueCard => 7.207207f,
            QuestObjectiveType.DiscoverWildcardValueSuit => 7.207207f,
            QuestObjectiveType.FlipCard => 0.04285f,
            QuestObjectiveType.CompleteMergeExpedition => 24f,
            QuestObjectiveType.MergeCards => 24f,
            QuestObjectiveType.MergeUncommonCards => 24f / 0.15f,
            QuestObjectiveType.MergeRareCards => 24f / 0.1f,
            QuestObjectiveType.MergeEpicCards => 24f / 0.03f,
            QuestObjectiveType.MergeLegendaryCards => 24f / 0.015f,
            QuestObjectiveType.MergeMythicCards => 24f / 0.005f,
            QuestObjectiveType.MergeRelicCards => 24f / 0.0001f,
            QuestObjectiveType.MergeHighestValueUpgraded => 24f / 0.3f,
            QuestObjectiveType.MergeSuitPromoted => 24f / 0.3f,
            _ => 1f,
        };
    }

    /// <summary>
    /// Returns true when the type needs no unlock, or when the upgrades it depends on are owned;
    /// since it reads GlobalDataStore on every call, the answer follows the stored upgrades at that
    /// moment.
    /// </summary>
    public static bool IsObjectiveCompletable(QuestObjectiveType questObjectiveType)
    {
        // Only the matched arm is evaluated, so the Flip, Spin, Trigger and Score types and
        // unlisted types return true without touching GlobalDataStore.ds. Gated types need ds and
        // its upgrade collections loaded. Gates: DiscoverExpeditionUnlock covers
        // CompleteAnyExpedition, CompleteExplorationExpedition, AddCardToDeck and every Discover
        // type; DestroyExpeditionUnlock covers CompleteDestructionExpedition and
        // RemoveCardFromDeck; MergeExpeditionUnlock covers all merge types. MergeMythicCards and
        // MergeRelicCards also need UnlockRarityMythic or UnlockRarityRelic in ascensionUpgrades,
        // not globalUpgrades, and && skips that check when the merge unlock is missing.
        return questObjectiveType switch
        {
            QuestObjectiveType.FlipHand => true,
            QuestObjectiveType.SpinGlobe => true,
            QuestObjectiveType.TriggerMask => true,
            QuestObjectiveType.TriggerJackInTheBox => true,
            QuestObjectiveType.TriggerBirdhouse => true,
            QuestObjectiveType.TriggerHorn => true,
            QuestObjectiveType.SpinPlanetarium => true,
            QuestObjectiveType.TriggerMonkey => true,
            QuestObjectiveType.TriggerDarts => true,
            QuestObjectiveType.TriggerConfetti => true,
            QuestObjectiveType.SpinCrystalBall => true,
            QuestObjectiveType.ScoreHighCard => true,
            QuestObjectiveType.ScorePair => true,
            QuestObjectiveType.ScoreTwoPair => true,
            QuestObjectiveType.ScoreThreeOfAKind => true,
            QuestObjectiveType.ScoreStraight => true,
            QuestObjectiveType.ScoreFlush => true,
            QuestObjectiveType.ScoreFullHouse => true,
            QuestObjectiveType.ScoreFourOfAKind => true,
            QuestObjectiveType.ScoreStraightFlush => true,
            QuestObjectiveType.ScoreRoyalFlush => true,
            QuestObjectiveType.CompleteAnyExpedition => GlobalDataStore.ds.globalUpgrades.HasUpgrade(UpgradeKey.DiscoverExpeditionUnlock),
            QuestObjectiveType.CompleteExplorationExpedition => GlobalDataStore.ds.globalUpgrades.HasUpgrade(UpgradeKey.DiscoverExpeditionUnlock),
            QuestObjectiveType.CompleteDestructionExpedition => GlobalDataStore.ds.globalUpgrades.HasUpgrade(UpgradeKey.DestroyExpeditionUnlock),
            QuestObjectiveType.AddCardToDeck => GlobalDataStore.ds.globalUpgrades.HasUpgrade(UpgradeKey.DiscoverExpeditionUnlock),
            QuestObjectiveType.RemoveCardFromDeck => GlobalDataStore.ds.globalUpgrades.HasUpgrade(UpgradeKey.DestroyExpeditionUnlock),
            QuestObjectiveType.DiscoverCard => GlobalDataStore.ds.globalUpgrades.HasUpgrade(UpgradeKey.DiscoverExpeditionUnlock),
            QuestObjectiveType.DiscoverUncommonCard => GlobalDataStore.ds.globalUpgrades.HasUpgrade(UpgradeKey.DiscoverExpeditionUnlock),
            QuestObjectiveType.DiscoverRareCard => GlobalDataStore.ds.globalUpgrades.HasUpgrade(UpgradeKey.DiscoverExpeditionUnlock),
            QuestObjectiveType.DiscoverEpicCard => GlobalDataStore.ds.globalUpgrades.HasUpgrade(UpgradeKey.DiscoverExpeditionUnlock),
            QuestObjectiveType.DiscoverLegendaryCard => GlobalDataStore.ds.globalUpgrades.HasUpgrade(UpgradeKey.DiscoverExpeditionUnlock),
            QuestObjectiveType.DiscoverWildcardValueCard => GlobalDataStore.ds.globalUpgrades.HasUpgrade(UpgradeKey.DiscoverExpeditionUnlock),
            QuestObjectiveType.DiscoverWildcardValueSuit => GlobalDataStore.ds.globalUpgrades.HasUpgrade(UpgradeKey.DiscoverExpeditionUnlock),
            QuestObjectiveType.FlipCard => true,
            QuestObjectiveType.CompleteMergeExpedition => GlobalDataStore.ds.globalUpgrades.HasUpgrade(UpgradeKey.MergeExpeditionUnlock),
            QuestObjectiveType.MergeCards => GlobalDataStore.ds.globalUpgrades.HasUpgrade(UpgradeKey.MergeExpeditionUnlock),
            QuestObjectiveType.MergeUncommonCards => GlobalDataStore.ds.globalUpgrades.HasUpgrade(UpgradeKey.MergeExpeditionUnlock),
            QuestObjectiveType.MergeRareCards => GlobalDataStore.ds.globalUpgrades.HasUpgrade(UpgradeKey.MergeExpeditionUnlock),
            QuestObjectiveType.MergeEpicCards => GlobalDataStore.ds.globalUpgrades.HasUpgrade(UpgradeKey.MergeExpeditionUnlock),
            QuestObjectiveType.MergeLegendaryCards => GlobalDataStore.ds.globalUpgrades.HasUpgrade(UpgradeKey.MergeExpeditionUnlock),
            QuestObjectiveType.MergeMythicCards => GlobalDataStore.ds.globalUpgrades.HasUpgrade(UpgradeKey.MergeExpeditionUnlock) && GlobalDataStore.ds.ascensionUpgrades.HasUpgrade(UpgradeKey.UnlockRarityMythic),
            QuestObjectiveType.MergeRelicCards => GlobalDataStore.ds.globalUpgrades.HasUpgrade(UpgradeKey.MergeExpeditionUnlock) && GlobalDataStore.ds.ascensionUpgrades.HasUpgrade(UpgradeKey.UnlockRarityRelic),
            QuestObjectiveType.MergeHighestValueUpgraded => GlobalDataStore.ds.globalUpgrades.HasUpgrade(UpgradeKey.MergeExpeditionUnlock),
            QuestObjectiveType.MergeSuitPromoted => GlobalDataStore.ds.globalUpgrades.HasUpgrade(UpgradeKey.MergeExpeditionUnlock),
            _ => true,
        };
    }
}
