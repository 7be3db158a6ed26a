/// <summary>
/// Shows the unlocked object once the Phase3Start dialog has been seen.
/// </summary>
public class Phase3ObjectManager : GatedObjectManager
{
    protected override bool IsUnlocked()
    {
        return GlobalDataStore.ds.seenDialogs.Contains(CharacterDialogKey.Phase3Start);
    }
}
