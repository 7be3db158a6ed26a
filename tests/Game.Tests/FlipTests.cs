using System.Linq;
using UnityEngine;
using Xunit;

public class FlipTests : GameTest {
    [Fact]
    public void AFlipPaysCoinsAndRecordsTheResult() {
        new GameObject("Game", typeof(GameManagerSingleton));
        Engine.Frame();
        var hand = GlobalDataStore.ds.hands[0];
        GameManagerSingleton.GetGameManager().MaybeFlipHand(hand, true);
        Engine.RunFor(3);
        Assert.True(CurrencyManager.Get().GetValue(CurrencyType.Coins) > 0);
        Assert.Single(hand.latestResults.latestResults);
        Assert.Empty(Engine.Exceptions);
    }
}
