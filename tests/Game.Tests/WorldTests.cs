/*
 * Plays the world scene through Play scripts: rune collectors, damage to the jester with its buff
 * row, the horn's payout, camera zoom and drag, tooltips and the stats screen. Each test marks the
 * dialogs it needs as seen and sets store fields to reach the state it wants. It then clicks,
 * waits and hovers, and reads shown text, currencies or transforms.
 */
using BigDecimal = ExtendedNumerics.BigDecimal;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class WorldTests : GameTest {
    static BigDecimal Currency(CurrencyType type) => CurrencyManager.Get().GetValue(type);

    [Fact]
    public void ABoughtRuneCollectorBringsARuneThatBuysARuneUpgrade() {
        var ds = GlobalDataStore.ds;
        ds.seenDialogs.UnionWith(new[] { CharacterDialogKey.JokerIntro, CharacterDialogKey.Phase3Start });
        Play("wait 0.1");
        ds.runes.runeCollectors = 29; // the 30th brings a rune every 10 s
        // Exactly the price, so buying leaves zero coins.
        ds.currencies[CurrencyType.Coins] = RuneManager.Get().GetCurrentRuneCollectorPrice().value;

        // 10.5 s covers a single 10 s interval, so exactly one rune arrives.
        var shown = Play("click buyCollectorButton", "wait 10.5", "show RuneUIController");
        Assert.Contains("runeCollectorCountText: Rune collectors: 30", shown);
        Assert.Contains("runeCountText: 1\u00a0<sprite name=\"rune\">", shown);
        Assert.Equal((BigDecimal)0, Currency(CurrencyType.Coins));

        // Spending the one rune leaves zero, so this first rune upgrade costs one rune.
        shown = Play("click RuneUpgradesButton", "click RuneUpgrades/tree/UpgradeButton(Clone)/button", "show RuneUpgrades");
        Assert.Contains("tree/UpgradeButton(Clone)/levelText: 1/1", shown);
        Assert.True(ds.runeUpgrades.HasUpgrade(UpgradeKey.UpgradeExpeditionUnlock));
        Assert.Equal((BigDecimal)0, Currency(CurrencyType.Runes));
    }

    [Fact]
    public void AFlippedPowerCardHurtsTheJesterAndItsRuneDebuffJoinsTheBuffRow() {
        var ds = GlobalDataStore.ds;
        ds.seenDialogs.UnionWith(new[] { CharacterDialogKey.JokerIntro, CharacterDialogKey.Phase3Start });
        ds.runeUpgrades.AddUpgrade(UpgradeKey.RuneMeleeDebuff, 1);
        // A single Ace with 1000 melee power makes the flip's damage known ahead.
        ds.hands[0].deck = new List<Card> { new() { Value = { Value.Ace }, Suit = { Suit.Spade }, CardPowerType = CardPowerType.Melee, CardPower = 1000 } };

        var shown = Play("click Hand1", "wait 3", "show JesterHealthGoalController", "show BuffRowController");

        Assert.Equal((BigDecimal)1000, ds.jokerDamageTaken);
        // 1B less 1000 is 999,999,000, shown as 999.9M: cut to one decimal instead of rounded up
        // to 1B.
        Assert.Contains("JesterHealthGoalController/text: 999.9M / 1B", shown);
        Assert.Contains("CrushingWound Buff/stackCountText: 1", shown);
        // The buff's name contains a space, so it is quoted in the hover step.
        Assert.Contains("tooltipRoot/titleText: Crushing Wound", Play("hover \"CrushingWound Buff\"", "show TooltipManager"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AClickedHornPaysAndObjectAutoSpeedPlaysItWithoutClicks() {
        var ds = GlobalDataStore.ds;
        ds.seenDialogs.Add(CharacterDialogKey.JokerIntro);
        ds.ascensionUpgrades.AddUpgrade(UpgradeKey.ObjectPayoutUnlock, 1);

        Play("click Horn", "wait 8");
        // One clicked horn play pays 1000 coins.
        Assert.Equal((BigDecimal)1000, Currency(CurrencyType.Coins));

        ds.globalUpgrades.AddUpgrade(UpgradeKey.ObjectAutoSpeed, 1);
        Play("wait 8");
        // With auto speed the horn plays again by itself and pays more than the first 1000.
        Assert.True(Currency(CurrencyType.Coins) > 1000);
    }

    [Fact]
    public void AfterZoomAndDragTheCameraPansAndZoomsWithinItsBounds() {
        GlobalDataStore.ds.seenDialogs.Add(CharacterDialogKey.JokerIntro);
        GlobalDataStore.ds.globalUpgrades.AddUpgrade(UpgradeKey.ZoomAndDrag, 1);
        Play("wait 0.1");
        var rig = GameObject.Find("Camera Rig").transform;
        var camera = Camera.main.transform;
        // The starting depth is the widest zoom the camera allows.
        float widest = camera.localPosition.z;

        Play("scroll 3", "wait 0.1", "drag Horn LampController", "wait 1");
        // Three scroll steps brought the camera 6 units closer, 2 per step.
        Assert.Equal(widest + 6, camera.localPosition.z, 3);
        float dragged = GameObject.Find("LampController").transform.position.x - GameObject.Find("Horn").transform.position.x;
        // The rig moves against the drag direction, since their product is negative, and by more
        // than 5 units.
        Assert.True(rig.position.x * dragged < 0 && Mathf.Abs(rig.position.x) > 5);

        Play("scroll 100", "wait 0.1");
        // Zooming in all the way stops at depth -8.
        Assert.Equal(-8, camera.localPosition.z, 3);
        Play("scroll -100", "wait 0.1");
        Assert.Equal(widest, camera.localPosition.z, 3);
        // Zooming all the way out returns to the widest depth and centres the rig again.
        Assert.Equal(0, rig.position.x, 3);

        // The free-fly camera takes over the view it is enabled with, turned and tilted, without a swing.
        var view = Quaternion.AngleAxis(30, -Vector3.forward) * Quaternion.AngleAxis(20, Vector3.right);
        camera.rotation = view;
        camera.GetComponent<FreeFlyCamera>().enabled = true;
        Play("wait 0.5");
        // Comparing forward and right vectors tests the view itself, so two quaternions for the
        // same rotation both pass.
        Assert.True((view * Vector3.forward - camera.forward).magnitude + (view * Vector3.right - camera.right).magnitude < 0.01f, camera.rotation.eulerAngles.ToString());
    }

    [Fact]
    public void HoveringAnUpgradeButtonShowsItsTooltipAndLeavingHidesIt() {
        GlobalDataStore.ds.seenDialogs.Add(CharacterDialogKey.JokerIntro);

        var shown = Play("hover Hand1/buttonsParent/UpgradeButton(Clone)/button", "show TooltipManager");
        Assert.Contains("tooltipRoot/titleText: More Cards", shown);
        Assert.Contains("tooltipRoot/bodyText: Deals one more card to this hand.", shown);

        // Hovering the hand's own body shows no tooltip, so nothing is shown.
        Assert.Equal("", Play("hover Hand1", "show TooltipManager"));
    }

    [Fact]
    public void TheStatsBoardOpensTheHandStatsAndItsCloseButtonClosesThem() {
        GlobalDataStore.ds.seenDialogs.Add(CharacterDialogKey.JokerIntro);
        GlobalDataStore.ds.globalUpgrades.AddUpgrade(UpgradeKey.HandEarningsPerMinStats, 1);

        // One flip of the starting hand records one High Card for the stats screen.
        var shown = Play("click Hand1", "wait 3", "click StatsObjectManager/unlockedObject", "show StatsScreenController");
        Assert.Contains("HandTypeStatsRowController(Clone)/handTypeNameText: High Card", shown);
        Assert.Contains("HandTypeStatsRowController(Clone)/handsPlayedText: 1", shown);

        Play("click StatsScreenController/CloseButton");
        // Closing removes the screen, so it can no longer be found.
        Assert.Null(GameHost.Find("StatsScreenController"));
        // Opening and closing again, then a third open, shows the board still opens the screen
        // after it has been closed.
        Play("wait 1", "click StatsObjectManager/unlockedObject", "click StatsScreenController/CloseButton", "wait 1", "click StatsObjectManager/unlockedObject");
        Assert.NotNull(GameHost.Find("StatsScreenController"));
    }
}
