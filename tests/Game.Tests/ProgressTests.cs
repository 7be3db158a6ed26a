/*
 * Drives progression through the host's text commands: character and generic dialogs, quests,
 * achievements, Steam achievements unlocked by a save, and a full ascension. Each test seeds the
 * global DataStore with seen dialogs, unlocks or currency before its first Play, so the game
 * starts in the wanted state. It then clicks named objects, waits game seconds and reads what show
 * prints. Restart quits and the next Play starts the host again; pairing it with a fresh DataStore
 * checks what the save brought back.
 */
using BigDecimal = ExtendedNumerics.BigDecimal;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Steamworks.Data;
using Xunit;

public class ProgressTests : GameTest {
    /// <summary>
    /// Expected texts come from the table in the current locale instead of being written into the
    /// tests.
    /// </summary>
    static string Text(string key) => LocalizationHelper.GetLocalizedString(key);


    /// <summary>
    /// Marking the intro as seen keeps its dialog from opening.
    /// </summary>
    static void SkipIntro() => GlobalDataStore.ds.seenDialogs.Add(CharacterDialogKey.JokerIntro);

    /// <summary>Earns the coins an ascension pays the chips for.</summary>
    static void EarnChips(int chips) {
        // Adds the coins that GetRequiredMoneyForNumChips asks for that many chips.
        CurrencyManager.Get().AddCurrency(AscensionManager.GetRequiredMoneyForNumChips(chips));
    }

    /// <summary>The intro plays line by line once; the ascend button asks the fairy; a failed buy explains itself.</summary>
    [Fact]
    public void DialogsShowTheirLinesAndCloseOnTheirButtons() {
        GlobalDataStore.ds.ascensionUpgrades.AddUpgrade(UpgradeKey.UnlockJokers, 1);
        // Slot1 exists only because the shop is seeded ready with one joker; with no coins,
        // clicking it opens the failure dialog checked below.
        GlobalDataStore.ds.jokerShop = new DataStoreJokerShop { status = JokerShopStatus.ShopReady, currentShop = { JokerType.HandMultiplierRare } };
        Assert.Contains("dialogText: " + Text("CHAR_DIALOG_JOKER_INTRO_1_TEXT"), Play("wait 4", "show DialogController"));
        // Dialog entries 2 to 6 each show after a click on the primary button and a wait.
        for (int line = 2; line <= 6; line++)
            Assert.Contains("dialogText: " + Text($"CHAR_DIALOG_JOKER_INTRO_{line}_TEXT"), Play("click primaryButton", "wait 4", "show DialogController"));
        Assert.Equal(0, GlobalDataStore.ds.elapsedGameTime, 1); // the intro has paused game time since its first frame
        // One more click past the last entry closes the intro and records it as seen.
        Play("click primaryButton", "wait 1");
        Assert.Contains(CharacterDialogKey.JokerIntro, GlobalDataStore.ds.seenDialogs);
        Assert.Null(GameHost.Find("DialogController"));
        // FirstGoal is marked so that no other dialog follows. After the restart the empty
        // DataStore must be refilled from the save, which is why no dialog opens.
        GlobalDataStore.ds.seenDialogs.Add(CharacterDialogKey.FirstGoal);
        Restart();
        GlobalDataStore.SetDataStore(new DataStore());
        Play("wait 1");
        Assert.Null(GameHost.Find("DialogController"));

        var shown = Play("click Slot1/button", "show GenericDialogController");
        Assert.Contains("titleText: " + Text("BUY_FAILURE_TITLE"), shown);
        Play("click GenericDialogController/root/closeButton");
        Assert.Null(GameHost.Find("GenericDialogController/root"));

        Assert.Contains(Text("CHAR_DIALOG_CANT_ASCEND_TEXT"), Play("click AscendButton", "wait 4", "show DialogController"));
        Play("click primaryButton", "wait 1");
        Assert.Null(GameHost.Find("DialogController"));
        // With coins for 30 chips the ascend button offers a choice, where before it gave the
        // can't-ascend line.
        EarnChips(30);
        shown = Play("click AscendButton", "wait 8", "show DialogController");
        Assert.Contains("secondaryButton/buttonText: " + LocalizationHelper.GetLocalizedStringObject("CHAR_DIALOG_MAYBE_ASCEND_SECONDARY").GetLocalizedString(), shown);
        // The secondary button declines, so no ascension starts.
        Play("click secondaryButton", "wait 1");
        Assert.Null(GameHost.Find("DialogController"));
        Assert.False(AscensionManager.IsAscending());
    }

    /// <summary>An offered quest is accepted on its row, progresses as hands flip and pays its reward.</summary>
    [Fact]
    public void AQuestRowAcceptsProgressesAndPays() {
        SkipIntro();
        var ds = GlobalDataStore.ds;
        ds.ascensionUpgrades.AddUpgrade(UpgradeKey.QuestUnlock, 1);
        var objective = new QuestObjectiveDefinition { questObjectiveType = QuestObjectiveType.FlipHand, amountRequired = 2 };
        var reward = new CurrencyAndValue { value = 5000000, currencyType = CurrencyType.Coins };
        // One filled slot holding a two-flip objective and a 5,000,000 coin reward shows on the
        // first quest row before it is accepted.
        ds.quests.Add(new DataStoreQuestSlot { status = QuestSlotStatus.Filled, quest = new Quest(new QuestDefinition { objectives = { objective }, reward = reward }) });

        Assert.Contains("Quest1/objectiveText: " + objective.ToPreAcceptString(), Play("wait 1", "show Quest1"));
        // Accept, then two flips, each followed by four seconds, bring progress to the 2 required.
        Play("click Quest1/primaryButton", "click Hand1", "wait 4", "click Hand1", "wait 4");
        Assert.Contains("Quest1/objectiveText: " + objective.ToProgressString(2), Play("show Quest1"));
        var before = Coins;
        Play("click Quest1/primaryButton", "wait 4");
        // The check is "at least" because coins can also arrive during the wait, besides the
        // reward.
        Assert.True(Coins >= before + reward.value);
        // A claimed slot goes back to Filling.
        Assert.Equal(QuestSlotStatus.Filling, ds.quests[0].status);
    }

    /// <summary>Achievement rows show their progress; the one reached is claimed through its button.</summary>
    [Fact]
    public void AnAchievementRowShowsProgressAndClaims() {
        SkipIntro();
        GlobalDataStore.ds.ascensionUpgrades.AddUpgrade(UpgradeKey.UnlockAchievements, 1);
        var flips = AchievementManager.GetCurrentAchievement(QuestObjectiveType.FlipHand).quest;
        var required = flips.objectives[0].definition.amountRequired;
        Assert.Equal(AchievementManager.GetBaseReward(), flips.definition.reward.value); // the first tier pays the base
        // Progress is set one short of the first tier, so the single flip below reaches it.
        GlobalDataStore.ds.achievementsByObjective[QuestObjectiveType.FlipHand] = new DataStoreAchievementProgress { totalProgress = required - 1 };

        Assert.Contains(flips.objectives[0].definition.ToProgressString(required - 1), Play("wait 1", "show AchievementUIController"));
        Play("click Hand1", "wait 4");
        var before = Coins;
        // The first row is reached through its (Clone) name under the row parent.
        Play("click AchievementUIController/questRowParent/QuestRowUIController(Clone)/primaryButton", "wait 4");
        Assert.Equal(1, GlobalDataStore.ds.achievementsByObjective[QuestObjectiveType.FlipHand].claimedTiers);
        Assert.True(Coins >= before + flips.definition.reward.value);
    }

    /// <summary>A save unlocks the Steam achievements whose conditions hold, and only those.</summary>
    [Fact]
    public void SavingUnlocksTheSteamAchievementsReached() {
        SkipIntro();
        Play();
        // Clearing the private static set through reflection means the states checked below come
        // only from this save.
        var unlocked = typeof(Steamworks.SteamClient).GetField("unlockedAchievements", BindingFlags.NonPublic | BindingFlags.Static);
        ((HashSet<string>)unlocked.GetValue(null)).Clear();
        // Two million coins pass the one-million condition but not the one-billion one. The state
        // changes at the save, not when the coins arrive.
        CurrencyManager.Get().AddCurrency(new CurrencyAndValue { value = 2000000, currencyType = CurrencyType.Coins });
        Assert.False(new Achievement("earn_one_million").State);

        Play("click SettingsButton", "click saveButton", "wait 1");
        Assert.True(new Achievement("earn_one_million").State);
        Assert.False(new Achievement("earn_one_billion").State);
    }

    /// <summary>The buy button of the upgrade whose name show printed.</summary>
    static string ButtonOf(string shown, UpgradeKey key) {
        // Finds the printed line that ends in the upgrade's localized name and swaps its /nameText
        // tail for /button. For example, "A/B/nameText: X" gives "click A/B/button". First throws
        // if no line matches.
        var line = shown.Split('\n').First(l => l.EndsWith("/nameText: " + Upgrades.Get(key).name.GetLocalizedString()));
        return "click " + line[..line.IndexOf("/nameText")] + "/button";
    }

    /// <summary>Ascending reloads into the ascension screen; upgrades bought there with chips are kept once the finish is confirmed.</summary>
    [Fact]
    public void AnAscensionBuysUpgradesAndFinishesWithThem() {
        SkipIntro();
        GlobalDataStore.ds.seenDialogs.Add(CharacterDialogKey.FirstGoal);
        Play();
        EarnChips(30);
        // Ascend, wait for the dialog, confirm, then print the ascension tree that ButtonOf
        // searches.
        var tree = Play("click AscendButton", "wait 8", "click primaryButton", "wait 1", "show AscensionScreenController");
        Assert.True(AscensionManager.IsAscending());
        Assert.Equal((BigDecimal)0, Coins);
        Assert.Null(GameHost.Find("AchievementUIController"));
        Play(ButtonOf(tree, UpgradeKey.UnlockGlobalExpeditions), ButtonOf(tree, UpgradeKey.StartWithMoney), ButtonOf(tree, UpgradeKey.UnlockAchievements));
        // 17 of the chips earned above remain after the three purchases.
        Assert.Equal((BigDecimal)17, CurrencyManager.Get().GetValue(CurrencyType.PokerChips));
        // Buying UnlockAchievements brings the achievement panel back at once, during the
        // ascension.
        Assert.NotNull(GameHost.Find("AchievementUIController"));
        Restart();
        Play("wait 1");
        // After a restart the game resumes inside the ascension, showing its finish button.
        Assert.NotNull(GameHost.Find("FinishAscensionButton"));

        var shown = Play("click FinishAscensionButton", "show GenericDialogController");
        Assert.Contains("titleText: " + Text("ARE_YOU_SURE"), shown);
        Assert.Contains("bodyText: " + Text("ASCEND_CONFIRM_DIALOG_TEXT"), shown);
        // The secondary button backs out and leaves the ascension running.
        Play("click GenericDialogController/root/secondaryButton");
        Assert.NotNull(GameHost.Find("AscensionScreenController"));
        Assert.True(AscensionManager.IsAscending());

        shown = Play("click FinishAscensionButton", "click GenericDialogController/root/primaryButton", "wait 1", "show CurrencyController");
        Assert.False(AscensionManager.IsAscending());
        Assert.Null(GameHost.Find("AscensionScreenController"));
        Assert.Equal(1, GlobalDataStore.ds.ascensionUpgrades.GetUpgradeLevel(UpgradeKey.StartWithMoney));
        // The StartWithMoney level bought during the ascension outlasts the finish, and the
        // currency display shows the start money for level 1.
        Assert.Contains(CurrencyManager.FormatCurrencyWithSprite(AscensionManager.GetStartMoney(1)), shown);
    }
}
