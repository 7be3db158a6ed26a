/*
 * Serializable keys, each naming one character dialog moment, such as JokerIntro.
 */
using System;

[Serializable]
public enum CharacterDialogKey {
    JokerIntro,
    FirstGoal,
    MaybeAscend,
    CantAscend,
    Phase3Start,
    JesterGameOver,
}
