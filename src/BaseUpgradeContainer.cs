/*
 * Keeps an upgrade level for each key in a saved object. Adding an amount builds up the level, and
 * a key that was never added reads as level 0. Each subclass names the upgrade category it holds.
 */
using System.Collections.Generic;
using MessagePack;

public abstract class BaseUpgradeContainer : IUpgradeContainer
{
    [Key(0)]
    public Dictionary<UpgradeKey, int> upgrades = new Dictionary<UpgradeKey, int>();

    public abstract UpgradeType GetUpgradeType();

    public void AddUpgrade(UpgradeKey upgradeKey, int amount)
    {
        if (!upgrades.ContainsKey(upgradeKey))
        {
            upgrades[upgradeKey] =0;
        }

        upgrades[upgradeKey] += amount;
    }

    public int GetUpgradeLevel(UpgradeKey upgradeKey)
    {
        if (!upgrades.ContainsKey(upgradeKey))
        {
            return 0;
        }

        return upgrades[upgradeKey];
    }

    public bool HasUpgrade(UpgradeKey upgradeKey)
    {
        // A total of zero or below also counts as not owned, and a negative amount can bring a
        // level there.
        return GetUpgradeLevel(upgradeKey) > 0;
    }
}
