/*
 * Saved joker shop state: the jokers on offer, when and how often the stock was refreshed, its
 * status and the number of jokers bought. Refresh progress is not stored as a countdown. It is
 * worked out on demand from the global elapsed game time and JokerShopManager's current refresh
 * duration.
 */
using System.Collections.Generic;
using MessagePack;
using UnityEngine;

[MessagePackObject]
public class DataStoreJokerShop
{
    [Key(0)]
    public List<JokerType> currentShop = new List<JokerType>();

    [Key(1)]
    public double refreshStartTime = double.MinValue;

    [Key(2)]
    public int refreshCount = 0;
    
    [Key(3)]
    public JokerShopStatus status = JokerShopStatus.Uninitialized;
    
    [Key(4)]
    public int numJokersBought = 0;

    public float GetRemainingRefreshSec()
    {
        return GetRemainingRefreshSec(GlobalDataStore.ds.elapsedGameTime);
    }

    public float GetRemainingRefreshSec(double currentGameTime)
    {
        // A remaining time is reported only while refreshing, with a loaded store and the
        // UnlockJokers ascension upgrade owned; otherwise the result is 0.
        if (status != JokerShopStatus.ShopRefreshing) return 0;

        var ds = GlobalDataStore.ds;
        if (ds == null) return 0;

        var hasJokerUnlock = ds.ascensionUpgrades.HasUpgrade(UpgradeKey.UnlockJokers);
        if (!hasJokerUnlock) return 0;

        double elapsed = currentGameTime - this.refreshStartTime;
        double remaining = JokerShopManager.GetCurrentRefreshDuration() - elapsed;
        // Example: a 60-second duration started at 100 and read at 130 gives 30; at 170 it gives
        // -10, which clamps to 0.
        return Mathf.Max(0f, (float)remaining);
    }

    public float GetRemainingRefreshPct()
    {
        // Not refreshing reads as complete (1), but a missing store or a missing unlock reads as
        // 0.
        if (this.status != JokerShopStatus.ShopRefreshing) return 1f;

        var ds = GlobalDataStore.ds;
        if (ds == null) return 0;

        var hasJokerUnlock = ds.ascensionUpgrades.HasUpgrade(UpgradeKey.UnlockJokers);
        if (!hasJokerUnlock) return 0;

        float total = JokerShopManager.GetCurrentRefreshDuration();
        if (total <= 0) return 1f;

        float remaining = this.GetRemainingRefreshSec();
        // Example: 15 of 60 seconds left gives 1 - 0.25 = 0.75. The remaining time comes from the
        // current elapsedGameTime.
        return Mathf.Clamp01(1f - Mathf.Clamp01(remaining / total));
    }
}
