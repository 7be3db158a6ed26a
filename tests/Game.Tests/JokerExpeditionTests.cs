using BigDecimal = ExtendedNumerics.BigDecimal;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class JokerExpeditionTests : GameTest {
    public JokerExpeditionTests() => GlobalDataStore.ds.seenDialogs.Add(CharacterDialogKey.JokerIntro);


    static void AddHands(int count) {
        for (int i = 0; i < count; i++)
            GlobalDataStore.ds.hands.Add(new DataStoreHand { upgrades = new() { { UpgradeKey.NumCardsInHand, 1 } }, deck = Card.GetInitialDeck() });
    }

    /// <summary>The refresh button rolls a new shop; a slot's click buys its joker onto the first hand without one;
    /// a hand's joker dragged onto another's swaps them; a click on one sells it through the dialog, and one on a hand that holds one flips it.</summary>
    [Fact]
    public void TheRefreshedShopSellsJokersThatSwapByDragAndSellBack() {
        var ds = GlobalDataStore.ds;
        ds.seenDialogs.Add(CharacterDialogKey.FirstGoal);
        ds.ascensionUpgrades.AddUpgrade(UpgradeKey.UnlockJokers, 1);
        ds.ascensionUpgrades.AddUpgrade(UpgradeKey.JokerShopMoreChoices, 1);
        ds.ascensionUpgrades.AddUpgrade(UpgradeKey.JokerShopRefreshSpeed, 2);
        ds.jokerShop = new DataStoreJokerShop { status = JokerShopStatus.ShopReady };
        AddHands(1);
        var shop = JokerShopManager.Get();
        CurrencyManager.Get().AddCurrency(shop.GetRefreshCost().value + 3 * shop.GetBuyJokerCost().value, CurrencyType.Coins);

        Assert.Contains("JokerShopController/refreshText: ", Play("click refreshButton", "show JokerShopController"));
        Assert.Contains("Slot3/priceText: ", Play("wait 13", "show JokerShopController"));
        var offered = shop.GetCurrentShop().ToList();
        var shown = Play("click Slot1/button", "click Slot3/button", "show JokerShopController");
        Assert.Equal(new[] { offered[0], offered[2] }, ds.hands.Select(h => h.joker.jokerType));
        Assert.Equal((BigDecimal)0, Coins);
        Assert.DoesNotContain("Slot1/", shown);
        Assert.Equal(BuyJokerResult.FailInternal, shop.MaybeBuyJoker(0)); // bought already: nothing to pay for

        Play("drag Hand1/jokerController Hand2/jokerController", "wait 1");
        Assert.Equal(new[] { offered[2], offered[0] }, ds.hands.Select(h => h.joker.jokerType));
        Play("click Hand1/jokerController", "click GenericDialogController/root/primaryButton", "wait 1");
        Assert.Equal(JokerType.None, ds.hands[0].joker.jokerType);
        Assert.Equal(shop.GetJokerSellPrice().value, Coins);
        Assert.Null(GameHost.Find("Hand1/jokerController"));
        Play("click Hand2", "wait 5");
        Assert.True(Coins > shop.GetJokerSellPrice().value);
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>One hand per type starts it from its expedition control; each can be claimed once its duration has
    /// passed, and the cards picked in the card picker (the explore chest clicked open first) change that hand's deck.</summary>
    [Fact]
    public void EachExpeditionTypeEndsAfterItsDurationAndItsPickedCardsChangeTheDeck() {
        var ds = GlobalDataStore.ds;
        foreach (var key in new[] { UpgradeKey.DiscoverExpeditionUnlock, UpgradeKey.DestroyExpeditionUnlock, UpgradeKey.MergeExpeditionUnlock })
            ds.globalUpgrades.AddUpgrade(key, 1);
        ds.globalUpgrades.AddUpgrade(UpgradeKey.ExpeditionSpeedup, 10);
        ds.globalUpgrades.AddUpgrade(UpgradeKey.FasterExpeditionChestOpen, 1); // two phases a click: the four clicks pass the last one
        ds.runeUpgrades.AddUpgrade(UpgradeKey.UpgradeExpeditionUnlock, 1);
        AddHands(3);
        var types = new[] { ExpeditionType.Explore, ExpeditionType.Destroy, ExpeditionType.Merge, ExpeditionType.Upgrade };
        foreach (var (type, i) in types.Select((t, i) => (t, i)))
            CurrencyManager.Get().AddCurrency(ExpeditionManager.GetExpeditionCost(ds.hands[i], type));
        var before = ds.hands.Select(h => h.deck.Count).ToList();

        for (int i = 0; i < 4; i++)
            Play($"click Hand{i + 1}/expeditionButton/button", $"click Hand{i + 1}/expeditionButton/expeditionOptions/{types[i].ToString().ToLower()}ExpeditionButton");
        Assert.Equal((BigDecimal)0, Coins);
        Assert.Equal((BigDecimal)0, CurrencyManager.Get().GetValue(CurrencyType.Runes));
        var claim = "expeditionButton/button/buttonText: " + LocalizationHelper.GetLocalizedString("EXPEDITION_BUTTON_CLAIM");
        Assert.DoesNotContain(claim, Play("wait 20", "show HandsController"));
        Assert.Equal(4, Regex.Matches(Play("wait 5", "show HandsController"), Regex.Escape(claim)).Count);

        var picked = new List<List<Card>>();
        for (int i = 0; i < 4; i++) {
            int count = ExpeditionManager.GetExpeditionSelectionMin(types[i]);
            picked.Add(ExpeditionManager.GetExpedition(ds.hands[i]).expeditionResults.Take(count).ToList());
            Play($"click Hand{i + 1}/expeditionButton/button");
            if (types[i] == ExpeditionType.Explore) Play(Enumerable.Repeat("click CardPickerChestController", 4).ToArray());
            for (int c = 0; c < count; c++) Play($"click CardPickerController/cardParent/DeckViewerCardContainer(Clone){(c > 0 ? $"[{c}]" : "")}/button");
            Play("click CardPickerController/confirmButton", "wait 6");
            Assert.Null(GameHost.Find("CardPickerController"));
        }
        Assert.Equal(new[] { 1, -1, -1, 0 }, ds.hands.Select((h, i) => h.deck.Count - before[i]));
        Assert.Contains(picked[0][0], ds.hands[0].deck);
        for (int i = 1; i < 4; i++) Assert.All(picked[i], card => Assert.DoesNotContain(card, ds.hands[i].deck));
        Assert.All(ds.hands, h => Assert.Equal(ExpeditionState.Ready, ExpeditionManager.GetExpedition(h).GetState()));
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>Rolled cards reach the highest unlocked value (Ace) and no locked one; two low cards merged
    /// into a wider range keep to values that exist.</summary>
    [Fact]
    public void RolledAndMergedCardsHoldOnlyValuesThatExist() {
        var rolled = Enumerable.Range(0, 500).Select(_ => ExpeditionManager.RollCard().Value).ToList();
        Assert.Contains(rolled, values => values.Count == 1 && values[0] == Value.Ace);
        Assert.All(rolled.SelectMany(values => values), v => Assert.InRange(v, Value.Two, Value.Ace));

        Card Low() => new() { Value = { Value.Two, Value.Three }, Suit = { Suit.Club } };
        var merged = ExpeditionManager.MergeCards(new List<Card> { Low(), Low() }).Value;
        Assert.Equal(4, merged.Count);
        Assert.All(merged, v => Assert.InRange(v, Value.Two, Value.Ace));
    }

    /// <summary>The hand's view deck button lists each card of its deck in its suit's row (several suits: the
    /// wildcard row); the close button closes the viewer.</summary>
    [Fact]
    public void TheViewDeckButtonListsEveryCardOfTheDeckUntilClosed() {
        GlobalDataStore.ds.globalUpgrades.AddUpgrade(UpgradeKey.ViewDeckUnlock, 1);
        var deck = GlobalDataStore.ds.hands[0].deck;
        deck.Add(new Card { Suit = { Suit.Club, Suit.Heart }, Value = { Value.Ace } });

        var shown = Play("click Hand1/viewDeckButton", "show DeckViewerController");
        var rows = Regex.Matches(shown, @"DeckViewerController/Row(\w+)/[^\n]*/cardController/valueText: ").Select(m => m.Groups[1].Value);
        Assert.Equal(deck.Select(c => c.Suit.Count > 1 ? "Wildcard" : c.Suit[0].ToString()).OrderBy(r => r), rows.OrderBy(r => r));
        Play("click DeckViewerController/closeButton");
        Assert.Null(GameHost.Find("DeckViewerController"));
    }
}
