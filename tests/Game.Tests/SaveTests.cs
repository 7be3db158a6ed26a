/*
 * Checks that the save file keeps what a played game puts in the data store. The theory fills a
 * hand with an upgrade, a joker whose stored data differs per row and a destroy expedition with a
 * result card, then adds a quest, a best hand and currencies. It round-trips the store: save, keep
 * the bytes, swap in an empty store, load, save again. Equal bytes mean nothing was dropped or
 * changed on load, and the asserts spot-check the loaded store.
 */
using BigDecimal = ExtendedNumerics.BigDecimal;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SaveTests : GameTest {
    /// <summary>
    /// Built fresh on each call, so asserts compare cards by value; 12345 with exponent -2 is
    /// 123.45, a fraction the save must keep.
    /// </summary>
    static Card KingOfHearts() => new() { Value = { Value.King }, Suit = { Suit.Heart }, Rarity = CardRarity.Rare, CardPowerType = CardPowerType.Magic, CardPower = new BigDecimal(12345, -2) };

    /// <summary>
    /// One row per stored-data class, from one with no data to one holding two cards.
    /// </summary>
    public static TheoryData<JokerType, IDataStoreJokerStoredData> Jokers => new() {
        { JokerType.HandMultiplierRare, new JokerNoData() },
        { JokerType.StreakMultiplier, new JokerStreakData { streakSize = 3, lastHandType = HandType.Flush } },
        { JokerType.CopyHighestCard, new JokerCopyHighestCardData { copiedCard = KingOfHearts(), currentlyActingAsCard = KingOfHearts() } },
        { JokerType.IncrementalBonusPair, new JokerIncrementalBonusData { incrementCount = 4 } },
    };

    [Theory]
    [MemberData(nameof(Jokers))]
    public void AFullDataStoreSurvivesSaveAndLoad(JokerType jokerType, IDataStoreJokerStoredData jokerData) {
        new GameObject("Steam", typeof(Steam));
        var ds = GlobalDataStore.ds;
        var hand = ds.hands[0];
        // The hand starts this upgrade at level 1, so adding 2 gives the 3 checked after load.
        hand.AddUpgrade(UpgradeKey.NumCardsInHand, 2);
        hand.joker = new DataStoreJoker { jokerType = jokerType, jokerData = jokerData };
        hand.expeditions[0] = new DataStoreExpedition { type = ExpeditionType.Destroy, expeditionStartGameTime = 7.5, expeditionResults = { KingOfHearts() } };
        hand.numDestroyExpeditions = 2;
        ds.globalUpgrades.AddUpgrade(UpgradeKey.ClickBonus, 3);
        ds.ascensionUpgrades.AddUpgrade(UpgradeKey.QuestUnlock, 1);
        ds.quests.Add(new DataStoreQuestSlot { status = QuestSlotStatus.Filled, quest = new Quest(QuestManager.RollQuestDefinition()), fillStartGameTime = 3 });
        ds.bestHands.Add(new EvaluationResult { score = BigDecimal.Parse("1.5E+40"), handType = HandType.Pair, involvedCards = { KingOfHearts() } });
        // Thirty integer digits and a half are more than a double holds, so a lossy number path
        // would fail the equality below.
        ds.currencies[CurrencyType.Coins] = BigDecimal.Parse("123456789012345678901234567890.5");
        ds.currencies[CurrencyType.PokerChips] = 7;

        GlobalDataStore.Save(isManual: false);
        var saved = File.ReadAllBytes("saves/1.save");
        // With an empty store in place, what MaybeLoad leaves in ds can only come from the file.
        GlobalDataStore.SetDataStore(new DataStore());
        Assert.True(GlobalDataStore.MaybeLoad());
        GlobalDataStore.Save(isManual: false);

        Assert.Equal(saved, File.ReadAllBytes("saves/1.save"));
        var loaded = GlobalDataStore.ds;
        Assert.NotSame(ds, loaded);
        Assert.Equal(3, loaded.hands[0].GetUpgradeLevel(UpgradeKey.NumCardsInHand));
        Assert.Equal(jokerData.GetType(), loaded.hands[0].joker.jokerData.GetType());
        Assert.Equal(KingOfHearts(), loaded.hands[0].expeditions[0].expeditionResults.Single());
        Assert.Equal(QuestSlotStatus.Filled, loaded.quests.Single().status);
        Assert.Equal(ds.bestHands.Single().score, loaded.bestHands.Single().score);
        Assert.Equal(ds.currencies[CurrencyType.Coins], loaded.currencies[CurrencyType.Coins]);
    }

    [Fact]
    public void AnEvaluatedHandKeepsACopyOfItsCopyHighestCardJoker() {
        var hand = GlobalDataStore.ds.hands[0];
        var data = new JokerCopyHighestCardData { copiedCard = KingOfHearts() };
        hand.joker = new DataStoreJoker { jokerType = JokerType.CopyHighestCard, jokerData = data };
        // A lone King of Spades; the copied King of Hearts turns it into a pair, which is why
        // triggered must be true.
        var cards = new List<Card> { new() { Value = { Value.King }, Suit = { Suit.Spade } } };

        // The type needs global:: because this class's Jokers property hides it.
        var result = global::Jokers.GetJoker(JokerType.CopyHighestCard).EvaluateHand(cards, hand, data, out var triggered);

        Assert.True(triggered);
        Assert.Equal(HandType.Pair, result.handType);
        Assert.NotSame(hand.joker, result.joker);
        Assert.Equal(KingOfHearts(), ((JokerCopyHighestCardData)result.joker.jokerData).copiedCard);
    }
}
