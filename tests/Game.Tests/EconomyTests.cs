/*
 * Exercises the economy through the managers directly, with no host commands: buying an upgrade
 * for the first hand, and the joker shop's first opening. The shop test adds a game object
 * carrying the singleton and the time manager. It then advances game time with Engine.RunFor and
 * watches the status go from uninitialized to refreshing to ready once jokers are unlocked.
 */
using BigDecimal = ExtendedNumerics.BigDecimal;
using UnityEngine;
using Xunit;

public class EconomyTests : GameTest {
    [Fact]
    public void BuyingAnUpgradeTakesItsCostAndFailsWithoutIt() {
        TestScene.Audio();
        var hand = GlobalDataStore.ds.hands[0];
        var coins = CurrencyManager.Get();
        var cost = HandsManager.Get().GetNewUpgradeCost(UpgradeKey.NumCardsInHand, hand).value;
        // Funding the cost plus 10 leaves exactly 10 coins after one purchase, and the second
        // purchase below is refused.
        coins.AddCurrency(cost + 10, CurrencyType.Coins);

        Assert.True(HandsManager.Get().MaybeBuyUpgrade(UpgradeKey.NumCardsInHand, hand));
        Assert.Equal((BigDecimal)10, coins.GetValue(CurrencyType.Coins));
        Assert.Equal(2, hand.GetUpgradeLevel(UpgradeKey.NumCardsInHand));

        Assert.False(HandsManager.Get().MaybeBuyUpgrade(UpgradeKey.NumCardsInHand, hand));
        Assert.Equal((BigDecimal)10, coins.GetValue(CurrencyType.Coins));
        Assert.Equal(2, hand.GetUpgradeLevel(UpgradeKey.NumCardsInHand));
    }

    [Fact]
    public void AFreshJokerShopOpensByItselfOnceJokersAreUnlocked() {
        new GameObject("Game", typeof(GameManagerSingleton), typeof(GameTimeManager));
        var shop = JokerShopManager.Get();
        Engine.RunFor(1);
        // Without the unlock, a second of game time leaves the stored shop status untouched.
        Assert.Equal(JokerShopStatus.Uninitialized, GlobalDataStore.ds.jokerShop.status);

        GlobalDataStore.ds.ascensionUpgrades.AddUpgrade(UpgradeKey.UnlockJokers, 1);
        Engine.RunFor(1);
        Assert.Equal(JokerShopStatus.ShopRefreshing, shop.GetStatus());
        Engine.RunFor(JokerShopManager.REFRESH_DURATION_SEC);
        Assert.Equal(JokerShopStatus.ShopReady, shop.GetStatus());
        Assert.Single(shop.GetCurrentShop());
        Assert.Empty(Engine.Exceptions);
    }
}
