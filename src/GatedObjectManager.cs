/*
 * Switches between an unlocked and a locked object according to a subclass's IsUnlocked check. The
 * check runs again on enable and on every dialog seen, data store change or hands upgrade change,
 * and the handlers are removed on disable. Either object may be left null, in which case it is
 * skipped.
 */
using UnityEngine;

/// <summary>
/// If the upgrade is not unlocked, this will be disabled. Otherwise, it will be enabled
/// </summary>
public abstract class GatedObjectManager : MonoBehaviour
{
    public GameObject unlockedObject;
    public GameObject lockedObject;
    public DialogController dialogController;

    protected abstract bool IsUnlocked();

    private void OnEnable()
    {
        dialogController.OnDialogSeen += OnDialogSeen;
        GlobalDataStore.OnDataStoreChanged += UpdateVisibility;
        HandsManager.Get().OnUpgradesChanged += UpdateVisibility;
        
        // Applies the current state at once, because unlocks may have happened while the component
        // was disabled.
        UpdateVisibility();
    }

    private void OnDisable()
    {
        dialogController.OnDialogSeen -= OnDialogSeen;
        GlobalDataStore.OnDataStoreChanged -= UpdateVisibility;
        HandsManager.Get().OnUpgradesChanged -= UpdateVisibility;
    }

    /// <summary>
    /// The dialog key is ignored, so any seen dialog triggers a full recheck.
    /// </summary>
    private void OnDialogSeen(CharacterDialogKey dialogKey)
    {
        UpdateVisibility();
    }

    private void UpdateVisibility()
    {
        var isUnlocked = IsUnlocked();
        if (unlockedObject != null)
        {
            unlockedObject.SetActive(isUnlocked);
        }
        if (lockedObject != null)
        {
            lockedObject.SetActive(!isUnlocked);
        }
    }
}
