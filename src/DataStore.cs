/*
 * Holds the whole saved game state as one MessagePack object, with each saved field bound to a
 * fixed integer key. The keys are declared out of numeric order. lastFlipTime is the only field
 * left out of saves. A new instance starts with the single hand built by GetDefaultHands.
 */
using System.Collections.Generic;
using UnityEngine;
using MessagePack;

[MessagePackObject]
public class DataStore
{
    /// <summary>
    /// GameTimeManager adds scaled frame time to this every frame, and the quest slot and joker
    /// shop timers measure against it.
    /// </summary>
    [Key(3)]
    public double elapsedGameTime = 0;

    [Key(11)]
    public double totalElapsedGameTime = 0;

    /// <summary>
    /// Still read on load: GlobalDataStore.SetDataStore copies it into currencies[Coins] when a
    /// save's currencies dictionary is empty.
    /// </summary>
    [Key(0)]
    [System.Obsolete]
    public BigDecimal primaryCurrencyAmount = 0;

    [Key(1)]
    public List<DataStoreHand> hands = GetDefaultHands();

    [Key(2)]
    public DataStoreGlobalUpgrades globalUpgrades = new DataStoreGlobalUpgrades();

    [Key(4)]
    public HashSet<CharacterDialogKey> seenDialogs = new HashSet<CharacterDialogKey>();

    [Key(5)]
    [System.Obsolete]
    public BigDecimal totalEarnings = 0;

    [Key(6)]
    public HashSet<EvaluationResult> bestHands = new HashSet<EvaluationResult>();

    [Key(7)]
    public List<DataStoreQuestSlot> quests = new List<DataStoreQuestSlot>();

    [Key(8)]
    public Dictionary<CurrencyType, BigDecimal> currencies = new Dictionary<CurrencyType, BigDecimal>();

    [Key(9)]
    public Dictionary<CurrencyType, BigDecimal> totalCurrencyEarnings = new Dictionary<CurrencyType, BigDecimal>();

    [Key(10)]
    public DataStoreAscensionUpgrades ascensionUpgrades = new DataStoreAscensionUpgrades();

    [Key(12)]
    public Dictionary<QuestObjectiveType, DataStoreAchievementProgress> achievementsByObjective = new Dictionary<QuestObjectiveType, DataStoreAchievementProgress>();

    [Key(13)]
    public Dictionary<HandType, DataStoreHandTypeStats> handTypeStats = new Dictionary<HandType, DataStoreHandTypeStats>();

    [Key(14)]
    public DataStoreJokerShop jokerShop = new DataStoreJokerShop();

    [Key(15)]
    public BigDecimal jokerDamageTaken = 0;

    [Key(16)]
    public DataStoreRunes runes = new DataStoreRunes();

    [Key(17)]
    public DataStoreRuneUpgrades runeUpgrades = new DataStoreRuneUpgrades();

    [Key(18)]
    public bool isAscending = false;

    /// <summary>
    /// SetDataStore seeds this from the lifetime PokerChips earnings when it is still zero and such
    /// earnings exist.
    /// </summary>
    [Key(19)]
    public BigDecimal chipsEarnedFromAscension = 0;

    /// <summary>
    /// Starts at -float.MaxValue, the earliest possible time, and is not saved, so it starts there
    /// again after each load.
    /// </summary>
    [IgnoreMember]
    public float lastFlipTime = -float.MaxValue;


    /// <summary>
    /// Builds a new list on every call, so stores never share a hand: one hand with NumCardsInHand
    /// at level 1 and the initial deck from Card.GetInitialDeck.
    /// </summary>
    public static List<DataStoreHand> GetDefaultHands() {
        return new List<DataStoreHand>{
            new DataStoreHand {
                upgrades = new Dictionary<UpgradeKey, int>() {
                    { UpgradeKey.NumCardsInHand, 1 }
                },
                deck = Card.GetInitialDeck()
            }
        };
    }
}
