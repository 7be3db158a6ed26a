/// <summary>
/// Shows the rune platform once the Phase3Start dialog has been seen.
/// </summary>
public class RunePlatformManager : GatedObjectManager
{
    protected override bool IsUnlocked()
    {
        return GlobalDataStore.ds.seenDialogs.Contains(CharacterDialogKey.Phase3Start);
    }
}
