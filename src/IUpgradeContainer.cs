/// <summary>
/// Keeps an upgrade level per key, adds amounts, and reports its upgrade type.
/// </summary>
public interface IUpgradeContainer
{
    void AddUpgrade(UpgradeKey upgradeKey, int amount);
    int GetUpgradeLevel(UpgradeKey upgradeKey);
    UpgradeType GetUpgradeType();
}
