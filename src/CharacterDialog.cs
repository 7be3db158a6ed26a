/*
 * One dialog step: which character speaks, text built when the step is shown, and up to two
 * response labels with actions.
 */
using System;
using UnityEngine.Localization;

public class CharacterDialog
{
    public CharacterDialogCharacter character;
    public Func<string> text;

    public LocalizedString primaryResponse;
    public Action onPrimaryResponse;

    public LocalizedString secondaryResponse;
    public Action onSecondaryResponse;
}
