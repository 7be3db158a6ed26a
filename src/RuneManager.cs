/*
 * Singleton that runs rune-collecting missions on game time. While at least one collector is
 * owned, each mission lasts five minutes divided by the collector count and grants one rune when
 * it ends, and the next mission then starts at once. Mission state lives in the global data store,
 * where a start time of float.MinValue means no mission is running. Tick must be called regularly
 * to advance missions, and buying a collector starts a mission right away if none is running.
 */
using UnityEngine;

public class RuneManager {
    public event System.Action OnRunesChanged;
    private const float DEFAULT_RUNE_MISSION_DURATION_SEC = 300f; // 5 minutes
    private const double RUNE_COLLECTOR_COST_GROWTH = 1.5;
    /// <summary>
    /// The collector price is this base times 1.5 raised to the owned count: 1e12 for the first,
    /// and 2.25e12 once two are owned.
    /// </summary>
    private static readonly BigDecimal BASE_RUNE_COLLECTOR_COST = 1e12;
    private static readonly RuneManager instance = new RuneManager();

    public static RuneManager Get() {
        return instance;
    }

    public void Tick() {
        DataStoreRunes runeData = GetRuneData();
        // With no collectors, the sentinel is restored so HasActiveMission reports false.
        if (runeData.runeCollectors <= 0) {
            runeData.currentMissionStartGameTime = float.MinValue;
            return;
        }

        if (!HasActiveMission(runeData)) {
            StartNewMission(runeData);
            return;
        }

        // At most one rune is granted per Tick. The new mission starts at the current time, not at
        // the old mission's end, so any overrun past the duration is not carried over.
        if (IsCurrentMissionComplete(runeData)) {
            CompleteMission(runeData);
        }
    }

    public float GetRuneMissionDurationSec() {
        DataStoreRunes runeData = GetRuneData();
        // Example: three collectors give 300 / 3 = 100 seconds per mission.
        return DEFAULT_RUNE_MISSION_DURATION_SEC / runeData.runeCollectors;
    }

    public CurrencyAndValue GetCurrentRuneCollectorPrice() {
        if (HandsManager.isFreeForDebugMode) {
            return new CurrencyAndValue {
                value = 0
            };
        }

        DataStoreRunes runeData = GetRuneData();
        BigDecimal growthMultiplier = BigDecimal.Pow(RUNE_COLLECTOR_COST_GROWTH, runeData.runeCollectors);
        return new CurrencyAndValue {
            currencyType = CurrencyType.Coins,
            value = BASE_RUNE_COLLECTOR_COST * growthMultiplier
        };
    }

    public bool TryPurchaseRuneCollector() {
        CurrencyAndValue price = GetCurrentRuneCollectorPrice();
        if (!CurrencyManager.Get().MaybeSubtractCurrency(price)) {
            return false;
        }

        BuyRuneCollector();
        return true;
    }

    private int BuyRuneCollector() {
        DataStoreRunes runeData = GetRuneData();
        // Clamping to zero before adding one turns a negative stored count into exactly one.
        runeData.runeCollectors = Mathf.Max(0, runeData.runeCollectors) + 1;

        if (runeData.runeCollectors > 0 && !HasActiveMission(runeData)) {
            StartNewMission(runeData);
        }

        return runeData.runeCollectors;
    }

    public float GetCurrentMissionTimeRemaining() {
        DataStoreRunes runeData = GetRuneData();
        if (!HasActiveMission(runeData)) {
            if (runeData.runeCollectors <= 0) {
                return 0f;
            }
            // With collectors owned but no mission started yet, the full duration is reported.
            return GetRuneMissionDurationSec();
        }

        double elapsedTime = GlobalDataStore.ds.elapsedGameTime - runeData.currentMissionStartGameTime;
        return Mathf.Max(0f, (float)(GetRuneMissionDurationSec() - elapsedTime));
    }

    private void CompleteMission(DataStoreRunes runeData) {
        CurrencyManager.Get().AddCurrency(1, CurrencyType.Runes);
        RaiseRunesChanged();
        StartNewMission(runeData);
    }

    private bool IsCurrentMissionComplete(DataStoreRunes runeData) {
        if (!HasActiveMission(runeData)) {
            return false;
        }

        double elapsedTime = GlobalDataStore.ds.elapsedGameTime - runeData.currentMissionStartGameTime;
        return elapsedTime >= GetRuneMissionDurationSec();
    }

    private static bool HasActiveMission(DataStoreRunes runeData) {
        return runeData.currentMissionStartGameTime != float.MinValue;
    }

    private static void StartNewMission(DataStoreRunes runeData) {
        if (runeData.runeCollectors <= 0) {
            runeData.currentMissionStartGameTime = float.MinValue;
            return;
        }
        runeData.currentMissionStartGameTime = GlobalDataStore.ds.elapsedGameTime;
    }

    private static DataStoreRunes GetRuneData() {
        DataStore dataStore = GlobalDataStore.ds;
        // Creates the rune section on first use, so data stores that lack it still work.
        if (dataStore.runes == null) {
            dataStore.runes = new DataStoreRunes();
        }
        return GlobalDataStore.ds.runes;
    }

    private void RaiseRunesChanged() {
        OnRunesChanged?.Invoke();
    }
}
