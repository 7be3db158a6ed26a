/*
 * Groups the ordered dialog steps that play under a single dialog key.
 */
using System.Collections.Generic;

public class CharacterDialogList
{
    public CharacterDialogKey dialogKey;
    public List<CharacterDialog> dialogs = new();
}
