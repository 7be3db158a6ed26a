/*
 * Single shared manager that prices, validates and applies upgrades on any upgrade container, such
 * as a hand or the global upgrade store. MaybeBuyUpgrade checks CanBuyUpgrade, clamps the
 * requested amount to the upgrade's max level, charges the summed cost from GetNewUpgradeCost
 * through the currency manager, then applies it with ForceGetUpgrade, which raises
 * OnUpgradesChanged so listeners can rebuild. Costs are memoised per upgrade, container and level
 * range.
 */
using System.Collections.Generic;
using UnityEngine;

public class HandsManager
{
    /// <summary>
    /// The field named amount actually holds the target level; because the key includes the
    /// container's levels, a purchase simply moves lookups to new keys, and entries are never
    /// removed.
    /// </summary>
    private readonly Dictionary<(UpgradeKey key, IUpgradeContainer container, int currentLevel, int amount), CurrencyAndValue> costCache = new Dictionary<(UpgradeKey, IUpgradeContainer, int, int), CurrencyAndValue>();
    public static bool isFreeForDebugMode = false;

    private static readonly HandsManager instance = new HandsManager();

    public static HandsManager Get()
    {
        return instance;
    }

    public delegate void UpgradesChangedHandler();
    public event UpgradesChangedHandler OnUpgradesChanged;

    public bool MaybeBuyUpgrade(UpgradeKey upgradeKey, IUpgradeContainer upgradeContainer, int amount = 1)
    {
        if (!CanBuyUpgrade(upgradeKey, upgradeContainer))
        {
            return false;
        }

        int currentLevel = GetUpgradeLevel(upgradeKey, upgradeContainer);
        // Converts the request into the number of levels actually bought after clamping. Example:
        // owning level 3 with max 5 and amount 4, currentLevel = min(5, 4) = 4 and the target is
        // min(5, 7) = 5, so amount becomes 5 - 4 + 1 = 2.
        amount = GetUpgradeLevel(upgradeKey, upgradeContainer, amount) - currentLevel + 1;

        CurrencyAndValue currencyAndValue = GetNewUpgradeCost(upgradeKey, upgradeContainer, amount);
        // Currency is taken before the upgrade is applied; if it cannot be taken, nothing changes
        // and false is returned.
        if (!CurrencyManager.Get().MaybeSubtractCurrency(currencyAndValue))
        {
            return false;
        }

        ForceGetUpgrade(upgradeKey, upgradeContainer, amount);

        AudioManager.PlaySound(
            new AudioConfig
            {
                audioClip = AudioManager.instance.audioClips.earnUpgradeSound,
                twoD = true,
                volume = 0.2f,
            }, null);
        return true;
    }

    public void ForceGetUpgrade(UpgradeKey upgradeKey, IUpgradeContainer upgradeContainer, int amount = 1)
    {
        Upgrade upgrade = Upgrades.Get(upgradeKey);
        upgradeContainer.AddUpgrade(upgradeKey, amount);
        // onPurchased is optional and runs after the container already holds the new level, as do
        // the OnUpgradesChanged listeners.
        upgrade.onPurchased?.Invoke(amount);

        OnUpgradesChanged?.Invoke();
    }

    public CurrencyAndValue GetNewUpgradeCost(UpgradeKey upgradeKey, IUpgradeContainer hand, int amount = 1)
    {
        // In this mode every cost is zero coins and nothing is written to the cache.
        if (isFreeForDebugMode)
        {
            return new CurrencyAndValue { value = 0, currencyType = CurrencyType.Coins };
        }

        // currentLevel is the next level to buy (owned + 1, clamped), and the cost sums
        // upgrade.cost for each level from it up to targetLevel. Example: owning level 3 with max
        // 5 and amount 2 sums cost(4) + cost(5).
        int currentLevel = GetUpgradeLevel(upgradeKey, hand);
        int targetLevel = GetUpgradeLevel(upgradeKey, hand, amount);
        var key = (upgradeKey, hand, currentLevel, targetLevel);

        if (costCache.ContainsKey(key))
        {
            return costCache[key];
        }

        int levelDelta = targetLevel - currentLevel + 1;

        Upgrade upgrade = Upgrades.Get(upgradeKey);
        BigDecimal cost = upgrade.cost(currentLevel, hand);

        for (int i = 1; i < levelDelta; i++)
        {
            cost += upgrade.cost(currentLevel + i, hand);
        }

        CurrencyAndValue result = new CurrencyAndValue { value = cost, currencyType = upgrade.costCurrency };
        costCache[key] = result;
        return result;
    }

    /// <summary>
    /// Returns the level the container would reach after buying amountToBuy more, capped by the
    /// upgrade's max level, which itself depends on the global upgrades.
    /// </summary>
    public int GetUpgradeLevel(UpgradeKey upgradeKey, IUpgradeContainer hand, int amountToBuy = 1)
    {
        return Mathf.Min(
            Upgrades.Get(upgradeKey).maxLevel((GlobalDataStore.ds.globalUpgrades)),
            hand.GetUpgradeLevel(upgradeKey) + amountToBuy);
    }

    public bool CanBuyUpgrade(UpgradeKey upgradeKey, IUpgradeContainer upgradeContainer)
    {
        Upgrade upgrade = Upgrades.Get(upgradeKey);

        // Ascension-type upgrades can only be bought while ascending.
        if (upgrade.type == UpgradeType.Ascension && !AscensionManager.IsAscending())
        {
            return false;
        }

        int level = GetUpgradeLevel(upgradeKey, upgradeContainer);
        // Fails when the container is already at the cap, because the clamped next level then
        // equals the owned level instead of owned + 1.
        if (upgradeContainer.GetUpgradeLevel(upgradeKey) != level - 1)
        {
            return false;
        }

        if (upgradeContainer.GetUpgradeLevel(upgradeKey) >= upgrade.maxLevel((GlobalDataStore.ds.globalUpgrades)))
        {
            return false;
        }

        // Every dependency must be met; an upgrade with no dependencies passes.
        foreach (UpgradeDependency dependency in upgrade.dependencies)
        {
            if (!IsDependencyMet(dependency, upgradeContainer))
            {
                return false;
            }
        }

        return true;
    }

    public static bool IsDependencyMet(UpgradeDependency dependency, IUpgradeContainer baseContainer)
    {
        var dependencyContainer = GetDependencyContainer(dependency, baseContainer);
        return dependencyContainer.GetUpgradeLevel(dependency.upgrade) >= dependency.level;
    }

    private static IUpgradeContainer GetDependencyContainer(UpgradeDependency dependency, IUpgradeContainer baseContainer)
    {
        // Unrecognised dependency types fall back to the container being checked.
        return dependency.type switch
        {
            UpgradeDependencyType.CurrentUpgradeContainer => baseContainer,
            UpgradeDependencyType.GlobalUpgradeContainer => GlobalDataStore.ds.globalUpgrades,
            UpgradeDependencyType.AscensionUpgradeContainer => GlobalDataStore.ds.ascensionUpgrades,
            _ => baseContainer,
        };
    }
}
