/// <summary>
/// Shows the stats object once the HandEarningsPerMinStats global upgrade is owned.
/// </summary>
public class StatsObjectManager : GatedObjectManager
{
    protected override bool IsUnlocked()
    {
        return GlobalDataStore.ds.globalUpgrades.HasUpgrade(UpgradeKey.HandEarningsPerMinStats);
    }
}
