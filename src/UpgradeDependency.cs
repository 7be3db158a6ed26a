/*
 * Plain data holder pairing an upgrade key with a dependency type and level.
 */
using MessagePack;
using UnityEngine;

public class UpgradeDependency
{
    public UpgradeKey upgrade;
    public UpgradeDependencyType type;
    /// <summary>
    /// Starts at 1 unless assigned.
    /// </summary>
    public int level = 1;
}
