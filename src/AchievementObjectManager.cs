/// <summary>
/// Shows the unlocked object only after the UnlockAchievements ascension upgrade has been bought.
/// </summary>
public class AchievementObjectManager : GatedObjectManager
{
    protected override bool IsUnlocked()
    {
        return GlobalDataStore.ds.ascensionUpgrades.HasUpgrade(UpgradeKey.UnlockAchievements);
    }
}
