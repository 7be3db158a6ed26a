/*
 * Triggers character dialogs. It shows the joker intro at start and, every frame, requests the
 * goal, chip-goal and jester-defeat dialogs once their thresholds are met. DialogController drops
 * requests for lists already seen or while a dialog is active, so repeated calls have no effect.
 * The ascend dialogs are forced on demand.
 */
using UnityEngine;

public class DialogManager : MonoBehaviour
{
    public DialogController dialogController;

    private void Start()
    {
        dialogController.MaybeShowDialog(CharacterDialogKey.JokerIntro);
    }

    private void Update()
    {
        if (CurrencyManager.Get().HasTotalEarnedGte(MainGoalControllerCoinHolder.GOAL, CurrencyType.Coins))
        {
            dialogController.MaybeShowDialog(CharacterDialogKey.FirstGoal);
        }

        if (CurrencyManager.Get().HasTotalEarnedGte(AscendGoalController.ASCEND_CHIP_GOAL, CurrencyType.PokerChips))
        {
            dialogController.MaybeShowDialog(CharacterDialogKey.Phase3Start);
        }

        if (GlobalDataStore.ds.jokerDamageTaken >= JesterHealthGoalController.GOAL)
        {
            // Called on every frame while the damage goal is met, not only once.
            MilestonesManager.MaybeHandleJesterDefeated();
            dialogController.MaybeShowDialog(CharacterDialogKey.JesterGameOver);
        }

    }

    public void ShowAscendDialog()
    {
        // Forces MaybeAscend when the current ascension value is above zero, and CantAscend
        // otherwise, even if either was seen before.
        if (AscensionManager.GetCurrentAscensionValue().value > 0)
        {
            dialogController.MaybeShowDialog(CharacterDialogKey.MaybeAscend, true);
        }
        else
        {
            dialogController.MaybeShowDialog(CharacterDialogKey.CantAscend, true);
        }
    }
}
