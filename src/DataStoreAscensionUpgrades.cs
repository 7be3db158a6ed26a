/*
 * Upgrade levels bought through ascension, stored under the Ascension category.
 */
using MessagePack;

[MessagePackObject]
public class DataStoreAscensionUpgrades : BaseUpgradeContainer
{
    public override UpgradeType GetUpgradeType()
    {
        return UpgradeType.Ascension;
    }
}
