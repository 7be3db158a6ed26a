/*
 * Rune upgrade levels in the save, stored under the Rune category.
 */
using MessagePack;

[MessagePackObject]
public class DataStoreRuneUpgrades: BaseUpgradeContainer
{
    public override UpgradeType GetUpgradeType()
    {
        return UpgradeType.Rune;
    }
}
