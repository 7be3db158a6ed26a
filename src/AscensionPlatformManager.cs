/// <summary>
/// Shows the ascension platform once the FirstGoal dialog has been seen.
/// </summary>
public class AscensionPlatformManager : GatedObjectManager
{
    protected override bool IsUnlocked()
    {
        return GlobalDataStore.ds.seenDialogs.Contains(CharacterDialogKey.FirstGoal);
    }
}
