using UnityEngine;

/// <summary>
/// Asks for confirmation before ending an ascension. Confirming calls
/// AscensionManager.FinishAscension, and cancelling sets this screen's object active again. The
/// method does nothing when no ascension is under way.
/// </summary>
public class AscensionScreenController : MonoBehaviour
{
    public void FinishAscension()
    {
        if (!AscensionManager.IsAscending())
        {
            return;
        }

        GenericDialogController.Show(new GenericDialogConfig()
        {
            title = LocalizationHelper.GetLocalizedString("ARE_YOU_SURE"),
            body = LocalizationHelper.GetLocalizedString("ASCEND_CONFIRM_DIALOG_TEXT"),
            enablePrimaryButton = true,
            onPrimaryButtonPressed = () => { AscensionManager.FinishAscension(); },
            enableSecondaryButton = true,
            onSecondaryButtonPressed = () => { gameObject.SetActive(true); },
            enableCloseButton = false
        });
    }
}
