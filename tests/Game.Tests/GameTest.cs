using BigDecimal = ExtendedNumerics.BigDecimal;
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the stand-in engine afresh with a new DataStore, in a working folder of its own.</summary>
public abstract class GameTest : IDisposable {
    readonly string previousFolder = Directory.GetCurrentDirectory();
    protected readonly string folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
    readonly StringWriter screen = new();
    GameHost host;

    protected GameTest() {
        Directory.CreateDirectory(folder);
        Directory.SetCurrentDirectory(folder);
        Engine.Reset();
        GlobalDataStore.SetDataStore(new DataStore());
    }

    /// <summary>The coins in the wallet.</summary>
    protected static BigDecimal Coins => CurrencyManager.Get().GetValue(CurrencyType.Coins);

    /// <summary>Starts the game through the host on its first call, as the start command does, then carries out
    /// the commands; returns what they printed.</summary>
    protected string Play(params string[] commands) {
        if (host == null) {
            host = new GameHost(screen);
            host.Start();
        }
        int printed = screen.GetStringBuilder().Length;
        foreach (var command in commands) host.Execute(command);
        return screen.ToString().Substring(printed);
    }

    /// <summary>Quits the running game, as the quit command does, so the next Play starts it again.</summary>
    protected void Restart() {
        Play("quit");
        host = null;
    }

    public void Dispose() {
        Engine.Reset();
        Directory.SetCurrentDirectory(previousFolder);
        Directory.Delete(folder, true);
    }
}
