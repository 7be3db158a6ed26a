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
        var output = new StringWriter();
        var host = new GameHost(output);
        host.Start();
        foreach (var command in new[] { "click Hand1", "wait 5", "show" }) host.Execute(command);
        var coins = CurrencyManager.Get().GetValue(CurrencyType.Coins);
        host.Execute("quit");
        Assert.Contains("Hand1/handText: ", output.ToString());
        Assert.True(File.Exists("saves/1.save"));

        GlobalDataStore.SetDataStore(new DataStore());
        Run();
        Assert.Equal(coins, CurrencyManager.Get().GetValue(CurrencyType.Coins));
    }
}
