/*
 * Holds one upgrade's definition as plain fields and delegates: its level cap is computed from the
 * global upgrades, and its cost from an int and a container.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Localization;

public class Upgrade {
	public LocalizedString name;
	public UpgradeKey upgradeKey;
	public UpgradeType type;
	public Func<DataStoreGlobalUpgrades, int> maxLevel;
	public Func<int, IUpgradeContainer, BigDecimal> cost;
	public CurrencyType costCurrency = CurrencyType.Coins;
	public Func<int, string> tooltip;
	public List<UpgradeDependency> dependencies = new();
	public Action<int> onPurchased;
}
