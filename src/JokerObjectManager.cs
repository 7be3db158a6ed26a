/// <summary>
/// Shows the unlocked object once the UnlockJokers ascension upgrade has been bought.
/// </summary>
public class JokerObjectManager : GatedObjectManager
{
    protected override bool IsUnlocked()
    {
        return GlobalDataStore.ds.ascensionUpgrades.HasUpgrade(UpgradeKey.UnlockJokers);
    }
}
