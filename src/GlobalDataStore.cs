/*
 * Owns the single live DataStore and moves it to and from storage with MessagePack, trying the
 * generated formatters before the standard ones. On WebGL the bytes are gzip-compressed,
 * Base64-encoded and kept in PlayerPrefs. Elsewhere they go to ./saves/1.save after older saves
 * are shifted into numbered backups, and manual saves also get a timestamped copy. Every load and
 * reset passes through SetDataStore, which fills in data older saves lack and then raises
 * OnDataStoreChanged.
 */
using System;
using System.IO;
using System.IO.Compression;
using UnityEngine;
using UnityEngine.SceneManagement;
using MessagePack;
using MessagePack.Resolvers;

public class GlobalDataStore
{
    private static readonly int NUM_SAVES_TO_KEEP = 10;
    public static DataStore ds = new DataStore();
    public delegate void DataStoreChangedEvent();
    public static event DataStoreChangedEvent OnDataStoreChanged;
    internal static readonly MessagePackSerializerOptions serializerOptions;

    static GlobalDataStore()
    {
        var resolver = CompositeResolver.Create(
            GeneratedResolver.Instance,
            StandardResolver.Instance
        );

        serializerOptions = MessagePackSerializerOptions.Standard.WithResolver(resolver);
    }

    public static async Awaitable ResetAll(DataStore newStore = null)
    {
        // Set before the scene reloads so the reloaded scene starts from it. When newStore is
        // null, the second call installs another fresh store, replacing anything written during
        // the reload.
        SetDataStore(newStore ?? new DataStore());
        await SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().name);
        SetDataStore(newStore ?? new DataStore());
        // The reset state is written straight away as an automatic save.
        Save(isManual: false);
    }

    public static void Save(bool isManual)
    {
        var result = MessagePackSerializer.Serialize(ds, serializerOptions);

        if (Application.platform == RuntimePlatform.WebGLPlayer)
        {
            DoPlayerPrefsSave(result);
        }
        else
        {
            DoFileSave(result, isManual);
        }

        // Achievement progress is checked after every save, on either platform.
        Steam.CheckAchievementProgress();
    }

    private static void DoFileSave(byte[] result, bool isManual)
    {
        Directory.CreateDirectory("./saves/");

        if (isManual)
        {
            Directory.CreateDirectory("./saves/manual");
            // Named by local time to the second, so two manual saves in the same second overwrite
            // each other.
            var filename = System.DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss");
            File.WriteAllBytes($"./saves/manual/{filename}.save", result);
        }

        // The shift happens before 1.save is overwritten, so the previous save survives as 2.save.
        MaybeBackupSaveFiles();
        File.WriteAllBytes("./saves/1.save", result);
    }

    private static void MaybeBackupSaveFiles()
    {
        // Works from the highest slot down so each file is copied before it is overwritten. With
        // 10 kept, 10 goes to 11, then 9 to 10, and so on until 1 goes to 2.
        for (var i = NUM_SAVES_TO_KEEP - 1; i >= 0; i--)
        {
            MaybeBackupSaveFile(i + 1);
        }
    }

    private static void MaybeBackupSaveFile(int fileId)
    {
        var originalFileLoc = $"./saves/{fileId}.save";

        if (!File.Exists(originalFileLoc))
        {
            return;
        }

        var newFileLoc = $"./saves/{fileId + 1}.save";
        // Overwrite is allowed because the target usually exists from an earlier save.
        File.Copy(originalFileLoc, newFileLoc, true);
    }

    private static void DoPlayerPrefsSave(byte[] result)
    {
        using (var inputStream = new MemoryStream(result))
        using (var compressedStream = new MemoryStream())
        {
            // Disposing the gzip stream flushes its final block; only then does compressedStream
            // hold the full output.
            using (var gzipStream = new GZipStream(compressedStream, CompressionMode.Compress))
            {
                inputStream.CopyTo(gzipStream);
            }

            var compressedBytes = compressedStream.ToArray();
            var base64 = Convert.ToBase64String(compressedBytes);
            PlayerPrefs.SetString("1.save", base64);
            PlayerPrefs.Save();
        }
    }

    public static bool MaybeLoad()
    {
        if (Application.platform == RuntimePlatform.WebGLPlayer)
        {
            return MaybeLoadFromPlayerPrefs();
        }
        else
        {
            return MaybeLoadFromFile();
        }
    }

    private static bool MaybeLoadFromPlayerPrefs()
    {
        // A missing key comes back empty, which is reported as no save.
        var saveData = PlayerPrefs.GetString("1.save");

        if (string.IsNullOrEmpty(saveData))
        {
            return false;
        }

        // Undoes DoPlayerPrefsSave in reverse order: Base64, then gzip, then MessagePack.
        byte[] compressedBytes = Convert.FromBase64String(saveData);
        using (var compressedStream = new MemoryStream(compressedBytes))
        using (var decompressedStream = new MemoryStream())
        using (var gzipStream = new GZipStream(compressedStream, CompressionMode.Decompress))
        {
            gzipStream.CopyTo(decompressedStream);
            var data = decompressedStream.ToArray();
            var dataStore = MessagePackSerializer.Deserialize<DataStore>(data, serializerOptions);
            SetDataStore(dataStore);
            return true;
        }
    }

    private static bool MaybeLoadFromFile()
    {
        // Without a save file the current store is kept and false is returned.
        if (!File.Exists("./saves/1.save"))
        {
            return false;
        }

        var data = File.ReadAllBytes("./saves/1.save");
        var dataStore = MessagePackSerializer.Deserialize<DataStore>(data, serializerOptions);

        SetDataStore(dataStore);
        return true;
    }

    public static void SetDataStore(DataStore dataStore)
    {
        ds = dataStore;

        // A save from before per-currency amounts has an empty dictionary, so Coins is copied from
        // the obsolete single amount. A brand-new store also takes this path and gets 0.
        if (ds.currencies.Count == 0)
        {
            // Migration
            ds.currencies[CurrencyType.Coins] = ds.primaryCurrencyAmount;
        }

        if (ds.totalCurrencyEarnings.Count == 0)
        {
            // Migration
            ds.totalCurrencyEarnings[CurrencyType.Coins] = ds.totalEarnings;
        }

        // Runs only while the value is still exactly zero. Once it is set, later loads keep it.
        if (ds.totalCurrencyEarnings.ContainsKey(CurrencyType.PokerChips) && ds.chipsEarnedFromAscension == 0)
        {
            // The first time you ascend, we didn't have chips earned from
            // ascension, so we just use what we had total earned from
            // chips before.
            ds.chipsEarnedFromAscension = ds.totalCurrencyEarnings[CurrencyType.PokerChips];
        }

        Debug.Log($"Total chips earned from ascension: {ds.chipsEarnedFromAscension}");

        // Any missing section is replaced with an empty one, so later code can use it without null
        // checks.
        if (ds.handTypeStats == null)
        {
            ds.handTypeStats = new System.Collections.Generic.Dictionary<HandType, DataStoreHandTypeStats>();
        }

        if (ds.jokerShop == null)
        {
            ds.jokerShop = new DataStoreJokerShop();
        }

        if (ds.runes == null)
        {
            ds.runes = new DataStoreRunes();
        }

        // A listener that throws is logged, and the new store stays in place. Handlers after it in
        // the event's list are not called.
        try
        {
            OnDataStoreChanged?.Invoke();
        }
        catch (Exception ex)
        {
            Debug.LogWarning($"Error updating after data store changed: {ex}");
        }
    }
}
