/*
 * Shows or hides HUD parts by progress: the bonus text and chip container after the FirstGoal
 * dialog has been seen, the runes and jester HP after Phase3Start, and the timer once
 * MilestonesManager.HasPreviouslyDefeatedJester returns true. Visibility is recomputed on enable
 * and whenever the data store changes, a dialog is seen or the locale changes, and OnDisable
 * removes all three handlers.
 */
using System;
using TMPro;
using UnityEngine;

public class StaticUIManager : MonoBehaviour
{
    public GameObject chipContainer;
    public TMP_Text bonusText;
    public GameObject jesterHpContainer;
    public GameObject runesContainer;
    public GameObject timerContainer;
    public DialogController dialogController;

    private void OnEnable()
    {
        dialogController.OnDialogSeen += OnDialogSeen;
        GlobalDataStore.OnDataStoreChanged += UpdateVisibility;
        UnityEngine.Localization.Settings.LocalizationSettings.SelectedLocaleChanged +=OnLocaleChange;
       
        UpdateVisibility();
    }

    private void OnDisable()
    {
        dialogController.OnDialogSeen -= OnDialogSeen;
        GlobalDataStore.OnDataStoreChanged -= UpdateVisibility;
        UnityEngine.Localization.Settings.LocalizationSettings.SelectedLocaleChanged -=OnLocaleChange;

    }
    
    void OnLocaleChange(UnityEngine.Localization.Locale locale)
    {
        // Re-running the update rebuilds the localized bonus text in the new language.
        UpdateVisibility();
    }

    /// <summary>
    /// The dialog key is ignored; any seen dialog triggers a full recompute.
    /// </summary>
    private void OnDialogSeen(CharacterDialogKey dialogKey)
    {
        UpdateVisibility();
    }

    private void UpdateVisibility()
    {
        if (GlobalDataStore.ds.seenDialogs.Contains(CharacterDialogKey.FirstGoal))
        {
            
            // Rebuilt only while visible, from the current ascension coin multiplier written as a
            // percent bonus.
            bonusText.text = LocalizationHelper.GetLocalizedString("ASCENSION_BONUS_PERCENT", new { bonus = AscensionManager.AscensionCoinMultiplierToPercentBonusString(AscensionManager.GetCurrentAscensionCoinMultiplier()) });
            bonusText.gameObject.SetActive(true);
            chipContainer.SetActive(true);
        }
        else
        {
            
            bonusText.gameObject.SetActive(false);
            chipContainer.SetActive(false);
        }

        if (GlobalDataStore.ds.seenDialogs.Contains(CharacterDialogKey.Phase3Start))
        {
            runesContainer.SetActive(true);
            jesterHpContainer.SetActive(true);
        }
        else
        {
            runesContainer.SetActive(false);
            jesterHpContainer.SetActive(false);
        }

        if (MilestonesManager.HasPreviouslyDefeatedJester())
        {
            timerContainer.SetActive(true);
        }
        else
        {
            timerContainer.SetActive(false);
        }
    }
}
