/// <summary>
/// Shows the unlocked object once the JesterGameOver dialog has been seen.
/// </summary>
public class BeatGameObjectManager : GatedObjectManager
{
    protected override bool IsUnlocked()
    {
        return GlobalDataStore.ds.seenDialogs.Contains(CharacterDialogKey.JesterGameOver);
    }
}
