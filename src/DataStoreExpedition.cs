/*
 * Tracks one expedition's timing and reward cards, deriving its state, remaining time and progress
 * from the shared elapsed game time minus the stored start time. The duration is recomputed from
 * current upgrades on every call, so an upgrade bought mid-expedition changes the remaining time
 * at once.
 */
using MessagePack;
using System.Collections.Generic;

[MessagePackObject]
public class DataStoreExpedition
{
    [Key(0)]
    public double expeditionStartGameTime = float.MinValue;

    [Key(1)]
    public List<Card> expeditionResults = new();

    [Key(2)]
    public ExpeditionType type;

    public static bool areExpeditionsInstantForDebug = false;
    private static readonly float EXPEDITION_DURATION_SEC = 240f;


    public ExpeditionState GetState()
    {
        double timeSinceExpeditionStart = GlobalDataStore.ds.elapsedGameTime - expeditionStartGameTime;
        if (timeSinceExpeditionStart < GetExpeditionDurationSec())
        {
            return ExpeditionState.OnExpedition;
        }

        // Results are checked only after the timer ends, so a running expedition reports
        // OnExpedition even if results are already filled.
        if (expeditionResults != null && expeditionResults.Count > 0)
        {
            return ExpeditionState.CompletedAndAwaitingClaim;
        }
        
        return ExpeditionState.Ready;
    }

    public float GetExpeditionRemainingSec()
    {
        double elapsed = (GlobalDataStore.ds.elapsedGameTime - expeditionStartGameTime);
        // Goes negative once the duration has passed.
        return (float)(GetExpeditionDurationSec() - elapsed);
    }

    public float GetExpeditionElapsedPct()
    {
        return (float)((GlobalDataStore.ds.elapsedGameTime - expeditionStartGameTime) / GetExpeditionDurationSec());
    }

    public float GetExpeditionDurationSec()
    {
        if (areExpeditionsInstantForDebug)
        {
            return 0;
        }

        // Each upgrade level cuts 9%: at level 2, 240 × 0.82 = 196.8 s, and the ascension unlock
        // halves that to 98.4 s.
        float reductionPct = 0.09f * GlobalDataStore.ds.globalUpgrades.GetUpgradeLevel(UpgradeKey.ExpeditionSpeedup);
        float durationSec = EXPEDITION_DURATION_SEC * (1 - reductionPct);

        if (GlobalDataStore.ds.ascensionUpgrades.HasUpgrade(UpgradeKey.UnlockGlobalExpeditions))
        {
            durationSec *= 0.5f;
        }

        return durationSec;
    }
}
