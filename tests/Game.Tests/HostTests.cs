using System.IO;
using UnityEngine;
using Xunit;

public class HostTests : GameTest {
    static string Run(params string[] commands) {
        var output = new StringWriter();
        var host = new GameHost(output);
        host.Start();
        foreach (var command in commands) host.Execute(command);
        return output.ToString();
    }

    [Fact]
    public void ClickingAHandFlipsItPaysCoinsAndTheSaveKeepsThem() {
        var shown = Run("click Hand1", "wait 5", "show", "quit");
        Assert.Contains("Hand1/handText: ", shown);
        Assert.DoesNotContain("currencyText: 0 <sprite", shown);
        Assert.True(File.Exists("saves/1.save"));
        var coins = CurrencyManager.Get().GetValue(CurrencyType.Coins);
        Assert.True(coins > 0);

        GlobalDataStore.SetDataStore(new DataStore());
        Run();
        Assert.Equal(coins, CurrencyManager.Get().GetValue(CurrencyType.Coins));
    }
}
