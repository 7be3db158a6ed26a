/*
 * Game-wide upgrade levels in the save, stored under the Global category.
 */
using MessagePack;

[MessagePackObject]
public class DataStoreGlobalUpgrades : BaseUpgradeContainer
{
    public override UpgradeType GetUpgradeType()
    {
        return UpgradeType.Global;
    }
}
