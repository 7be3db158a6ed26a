/*
 * Drives purchases and settings through the UI with Play scripts of click, wait, slide and show
 * steps. Play addresses objects by path, and the tests check the shown text, the upgrade levels
 * and the coin balance. Before each test the constructor marks the joker intro dialog as seen. The
 * helpers give coins and read a global upgrade's next cost.
 */
using BigDecimal = ExtendedNumerics.BigDecimal;
using System.Linq;
using UnityEngine;
using UnityEngine.Localization.Settings;
using Xunit;

public class UpgradeTests : GameTest {
    public UpgradeTests() => GlobalDataStore.ds.seenDialogs.Add(CharacterDialogKey.JokerIntro);


    static void GiveCoins(BigDecimal amount) => CurrencyManager.Get().AddCurrency(amount, CurrencyType.Coins);

    /// <summary>
    /// The next level's price in the global tree for the store as it stands.
    /// </summary>
    static BigDecimal GlobalCost(UpgradeKey key) => HandsManager.Get().GetNewUpgradeCost(key, GlobalDataStore.ds.globalUpgrades).value;

    /// <summary>The click on the upgrade's node in the global tree, which lays its nodes out in the upgrades' order.</summary>
    static string ClickGlobal(UpgradeKey key) =>
        $"click GlobalUpgrades/tree/UpgradeButton(Clone)[{Upgrades.GetUpgrades(UpgradeType.Global).ToList().FindIndex(u => u.upgradeKey == key)}]/button";

    [Fact]
    public void AutoFlipBoughtInTheGlobalTreeFlipsHandsAndPaysWithoutClicks() {
        GlobalDataStore.ds.globalUpgrades.AddUpgrade(UpgradeKey.ClickBonus, 3);
        // Exactly the price, so the purchase leaves zero coins.
        GiveCoins(GlobalCost(UpgradeKey.AutoFlip));
        // Opens the global tree, buys the node, then closes the tree so the hands keep playing.
        Play("click UpgradeContainerButton/button", ClickGlobal(UpgradeKey.AutoFlip), "click GlobalUpgrades/CloseButton");
        Assert.Equal(1, GlobalDataStore.ds.globalUpgrades.GetUpgradeLevel(UpgradeKey.AutoFlip));
        Assert.Equal((BigDecimal)0, Coins);

        // Ten seconds with no click must still earn coins and record hand results.
        Play("wait 10");
        Assert.True(Coins > 0);
        Assert.NotEmpty(GlobalDataStore.ds.hands[0].latestResults.latestResults);
    }

    [Fact]
    public void AHandsUpgradeButtonBuysItsNextLevelWithTheWalletsCoins() {
        var hand = GlobalDataStore.ds.hands[0];
        // The price plus 10, so the 10 left over shows the exact cost was charged.
        GiveCoins(HandsManager.Get().GetNewUpgradeCost(UpgradeKey.NumCardsInHand, hand).value + 10);
        var shown = Play("click Hand1/buttonsParent/UpgradeButton(Clone)/button", "show Hand1/buttonsParent");
        // The hand starts at level 1, so one purchase gives 2.
        Assert.Equal(2, GlobalDataStore.ds.hands[0].GetUpgradeLevel(UpgradeKey.NumCardsInHand));
        Assert.Equal((BigDecimal)10, Coins);
        // The level text reads current level over maximum.
        Assert.Contains("UpgradeButton(Clone)/levelText: 2/5", shown);
    }

    [Fact]
    public void TheGlobalTreeHasANodePerUpgradeAndALinePerDependencyAndBuysThroughIt() {
        GiveCoins(GlobalCost(UpgradeKey.ClickBonus) + 7);
        var shown = Play("click UpgradeContainerButton/button", ClickGlobal(UpgradeKey.ClickBonus), "show GlobalUpgrades");
        Assert.Equal(1, GlobalDataStore.ds.globalUpgrades.GetUpgradeLevel(UpgradeKey.ClickBonus));
        Assert.Equal((BigDecimal)7, Coins);
        // Level 1 of a three-level upgrade.
        Assert.Contains("/levelText: 1/3", shown);

        var tree = GameHost.Find("GlobalUpgrades/tree");
        var upgrades = Upgrades.GetUpgrades(UpgradeType.Global).ToList();
        Assert.Equal(upgrades.Count, tree.GetComponentsInChildren<UpgradeButton>().Length);
        // Only dependencies on other global upgrades get a line; dependencies outside this tree
        // get none.
        Assert.Equal(upgrades.Sum(u => u.dependencies.Count(d => Upgrades.Get(d.upgrade).type == UpgradeType.Global)),
            tree.GetComponentsInChildren<UILineRenderer>().Length);
    }

    [Fact]
    public void ResetInTheSettingsStartsAfreshUnlessASecondClickCancelsIt() {
        GiveCoins(500);
        // Saves, then clicks reset twice; the second click cancels, so after 4 s the 500 coins
        // remain.
        Play("click SettingsButton", "click saveButton", "click resetButton", "click resetButton", "wait 4");
        Assert.Equal((BigDecimal)500, Coins);

        var before = GlobalDataStore.ds;
        // A single click followed by the wait goes through with the reset.
        var shown = Play("click resetButton", "wait 4", "show");
        Assert.NotSame(before, GlobalDataStore.ds);
        Assert.Equal((BigDecimal)0, Coins);
        // The amount and the coin sprite are joined by a non-breaking space.
        Assert.Contains("CurrencyController/currencyText: 0\u00A0<sprite", shown);
        // The fresh start shows a dialog again.
        Assert.Contains("DialogController/dialogText", shown);
    }

    [Fact]
    public void EachSettingTakesEffectAndSurvivesARestart() {
        // Checks both the labels and the engine state they should set.
        void AssertApplied(string shown) {
            Assert.Contains("resolutionSlider/label: Resolution: 1280 x 720", shown);
            Assert.Contains("fpsCapSlider/label: FPS cap: 30", shown);
            Assert.Contains("qualitySlider/label: Quality: Low", shown);
            Assert.Contains("languageSlider/label: Language: Français", shown);
            Assert.Contains("sfxVolumeSlider/label: Sound effects: 20%", shown);
            Assert.Contains("musicVolumeSlider/label: Music: 80%", shown);
            Assert.Equal((1280, 720, FullScreenMode.Windowed), (Screen.width, Screen.height, Screen.fullScreenMode));
            Assert.Equal((30, 0), (Application.targetFrameRate, QualitySettings.GetQualityLevel()));
            Assert.Equal("fr", LocalizationSettings.SelectedLocale.Identifier.Code);
            // Compares the volumes to each other, not to exact mixer values.
            Assert.True(AudioManager.GetCurrentVolume("SFX_Volume") < AudioManager.GetCurrentVolume("Music_Volume"));
        }

        // Sliders at 0 pick the lowest choices: 1280 x 720, 30 FPS and Low quality; 0.2 and 0.8
        // give 20% and 80%, the toggle leaves Windowed, and language step 1 is French.
        AssertApplied(Play("click SettingsButton", "slide resolutionSlider/slider 0", "slide fpsCapSlider/slider 0",
            "slide qualitySlider/slider 0", "slide sfxVolumeSlider/slider 0.2", "slide musicVolumeSlider/slider 0.8",
            "click fullscreenToggle", "slide languageSlider/slider 1", "show SettingsController"));
        // After the restart only the settings panel is opened, so every value must come back from
        // what was stored.
        Restart();
        AssertApplied(Play("click SettingsButton", "show SettingsController"));
    }
}
