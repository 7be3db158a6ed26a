using System.IO;
using System.Linq;
using Xunit;

public class HostTests : GameTest {
    /// <summary>The README's example: through the intro dialog, flip a hand, see its result and the coins; the
    /// quit saves them and the next start shows them.</summary>
    [Fact]
    public void ClickingAHandFlipsItPaysCoinsAndTheSaveKeepsThem() {
        Assert.Contains("DialogController/dialogText", Play("show"));
        for (int line = 0; line < CharacterDialogs.DIALOGS[CharacterDialogKey.JokerIntro].dialogs.Count; line++)
            Play("wait 4", "click primaryButton");
        var shown = Play("wait 1", "click Hand1", "wait 5", "show");
        var coins = CurrencyManager.Get().GetValue(CurrencyType.Coins);
        Restart();

        Assert.Contains("Hand1/handText: ", shown);
        Assert.DoesNotContain("DialogController/dialogText", shown);
        Assert.True(coins > 0);
        var coinsText = shown.Split('\n').First(l => l.Contains("MainGoalControllerCoinHolder/currentText"));
        Assert.True(File.Exists("saves/1.save"));
        GlobalDataStore.SetDataStore(new DataStore());
        Assert.Contains(coinsText, Play("show"));
    }
}
