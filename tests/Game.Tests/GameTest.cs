using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the stand-in engine afresh with a new DataStore, in a working folder of its own.</summary>
public abstract class GameTest : IDisposable {
    readonly string previousFolder = Directory.GetCurrentDirectory();
    protected readonly string folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected GameTest() {
        Directory.CreateDirectory(folder);
        Directory.SetCurrentDirectory(folder);
        Engine.Reset();
        GlobalDataStore.SetDataStore(new DataStore());
    }

    public void Dispose() {
        Engine.Reset();
        Directory.SetCurrentDirectory(previousFolder);
        Directory.Delete(folder, true);
    }
}
