/*
 * Maps each dialog key to an ordered list of dialog steps, which DialogController looks up by key
 * and plays one step at a time. Each step's text is a delegate, so it is localized and formatted
 * only when the step is shown. Response labels are built once, when this static table is first
 * initialized. Some steps attach an action to a response, such as starting an ascension or saving
 * and then resetting all data.
 */
using System.Collections.Generic;
using UnityEngine.Localization;

public class CharacterDialogs
{
    /// <summary>
    /// The collection initializer calls Add for each pair, so a repeated key throws when the type
    /// is first initialized. Each list's dialogKey must match its dictionary key, because
    /// DialogController marks the list's own dialogKey as seen rather than the key it looked up. If
    /// they differed, the looked-up key would never count as seen and the dialog would replay.
    /// </summary>
    public static readonly Dictionary<CharacterDialogKey, CharacterDialogList> DIALOGS = new Dictionary<CharacterDialogKey, CharacterDialogList>
    {
        // Introduce ascend
        {CharacterDialogKey.MaybeAscend, new CharacterDialogList {
                dialogKey = CharacterDialogKey.MaybeAscend,
                dialogs = new List<CharacterDialog> {
                    new CharacterDialog {
                        // The text lambda runs again each time this step is shown, so its three
                        // arguments reflect current state. They are the current ascension value
                        // formatted with its currency sprite, the bonus string for the current
                        // coin multiplier, and the bonus string for the multiplier computed from
                        // that ascension value plus all PokerChips earned so far.
                        // DialogManager.ShowAscendDialog forces this list only when the current
                        // ascension value is above zero.
                        character = CharacterDialogCharacter.Fairy,
                        text = () => LocalizationHelper.GetLocalizedString("CHAR_DIALOG_MAYBE_ASCEND_TEXT_WITH_BONUS",
                            CurrencyManager.FormatCurrencyWithSprite(AscensionManager.GetCurrentAscensionValue()),
                            AscensionManager.AscensionCoinMultiplierToPercentBonusString(AscensionManager.GetCurrentAscensionCoinMultiplier()),
                            AscensionManager.AscensionCoinMultiplierToPercentBonusString(AscensionManager.GetAscensionCoinMultiplier(AscensionManager.GetCurrentAscensionValue().value + CurrencyManager.Get().GetTotalEarnedValue(CurrencyType.PokerChips)))
                        ),
                        primaryResponse = LocalizationHelper.GetLocalizedStringObject("CHAR_DIALOG_MAYBE_ASCEND_PRIMARY"),
                        onPrimaryResponse = () =>
                        {
                            // Runs only on the primary answer. The secondary answer has no action,
                            // so choosing it just closes the dialog, and the key is still recorded
                            // as seen.
                            AscensionManager.StartAscension();
                        },
                        secondaryResponse = LocalizationHelper.GetLocalizedStringObject("CHAR_DIALOG_MAYBE_ASCEND_SECONDARY")

                    }
                },
            }
        },

        // Can't ascend yet
        {CharacterDialogKey.CantAscend, new CharacterDialogList {
                dialogKey = CharacterDialogKey.CantAscend,
                dialogs = new List<CharacterDialog> {
                    new CharacterDialog {
                        // DialogManager.ShowAscendDialog forces this list when the current
                        // ascension value is zero or less. The step has no secondary response, so
                        // DialogController keeps the secondary button hidden and only the primary
                        // button can close it.
                        character = CharacterDialogCharacter.Fairy,
                        text = () => LocalizationHelper.GetLocalizedString("CHAR_DIALOG_CANT_ASCEND_TEXT"),
                        primaryResponse = LocalizationHelper.GetLocalizedStringObject("CHAR_DIALOG_CANT_ASCEND_PRIMARY")
                    }
                },
            }
        },


        // Introduce Joker
        {CharacterDialogKey.JokerIntro, new CharacterDialogList {
                dialogKey = CharacterDialogKey.JokerIntro,
                dialogs = new List<CharacterDialog> {
                    new CharacterDialog {
                        // None of these six steps sets character, so it keeps the enum's default
                        // value. DialogController then shows only the character objects configured
                        // with that default value. No step here has a secondary response or any
                        // action, so every step waits only on the primary button.
                        text = () => LocalizationHelper.GetLocalizedString("CHAR_DIALOG_JOKER_INTRO_1_TEXT"),
                        primaryResponse = LocalizationHelper.GetLocalizedStringObject("CHAR_DIALOG_JOKER_INTRO_1_PRIMARY")
                    },
                    new CharacterDialog {
                        text = () => LocalizationHelper.GetLocalizedString("CHAR_DIALOG_JOKER_INTRO_2_TEXT"),
                        primaryResponse = LocalizationHelper.GetLocalizedStringObject("CHAR_DIALOG_JOKER_INTRO_2_PRIMARY")
                    },
                    new CharacterDialog {
                        text = () => LocalizationHelper.GetLocalizedString("CHAR_DIALOG_JOKER_INTRO_3_TEXT"),
                        primaryResponse = LocalizationHelper.GetLocalizedStringObject("CHAR_DIALOG_JOKER_INTRO_3_PRIMARY")
                    },
                    new CharacterDialog {
                        text = () => LocalizationHelper.GetLocalizedString("CHAR_DIALOG_JOKER_INTRO_4_TEXT"),
                        primaryResponse = LocalizationHelper.GetLocalizedStringObject("CHAR_DIALOG_JOKER_INTRO_4_PRIMARY")
                    },
                    new CharacterDialog {
                        text = () => LocalizationHelper.GetLocalizedString("CHAR_DIALOG_JOKER_INTRO_5_TEXT"),
                        primaryResponse = LocalizationHelper.GetLocalizedStringObject("CHAR_DIALOG_JOKER_INTRO_5_PRIMARY")
                    },
                    new CharacterDialog {
                        text = () => LocalizationHelper.GetLocalizedString("CHAR_DIALOG_JOKER_INTRO_6_TEXT"),
                        primaryResponse = LocalizationHelper.GetLocalizedStringObject("CHAR_DIALOG_JOKER_INTRO_6_PRIMARY")
                    },
                },
            }
        },

        // First Goal
        {CharacterDialogKey.FirstGoal, new CharacterDialogList {
                dialogKey = CharacterDialogKey.FirstGoal,
                dialogs = new List<CharacterDialog> {
                    new CharacterDialog {
                        // The first four steps leave character at its default, and the last six
                        // switch to the Fairy. DialogController toggles character objects on every
                        // step, so the speaker changes partway through without extra code.
                        // DialogManager requests this list once total earned Coins reach
                        // MainGoalControllerCoinHolder.GOAL. The fifth Fairy step formats
                        // AscendGoalController.ASCEND_CHIP_GOAL inside its text lambda, so the
                        // amount is recomputed each time the step is shown.
                        text = () => LocalizationHelper.GetLocalizedString("CHAR_DIALOG_FIRST_GOAL_1_TEXT"),
                        primaryResponse = LocalizationHelper.GetLocalizedStringObject("CHAR_DIALOG_FIRST_GOAL_1_PRIMARY")
                    },
                    new CharacterDialog {
                        text = () => LocalizationHelper.GetLocalizedString("CHAR_DIALOG_FIRST_GOAL_2_TEXT"),
                        primaryResponse = LocalizationHelper.GetLocalizedStringObject("CHAR_DIALOG_FIRST_GOAL_2_PRIMARY")
                    },
                    new CharacterDialog {
                        text = () => LocalizationHelper.GetLocalizedString("CHAR_DIALOG_FIRST_GOAL_3_TEXT"),
                        primaryResponse = LocalizationHelper.GetLocalizedStringObject("CHAR_DIALOG_FIRST_GOAL_3_PRIMARY")
                    },
                    new CharacterDialog {
                        text = () => LocalizationHelper.GetLocalizedString("CHAR_DIALOG_FIRST_GOAL_4_TEXT"),
                        primaryResponse = LocalizationHelper.GetLocalizedStringObject("CHAR_DIALOG_FIRST_GOAL_4_PRIMARY")
                    },
                    new CharacterDialog {
                        character = CharacterDialogCharacter.Fairy,
                        text = () => LocalizationHelper.GetLocalizedString("CHAR_DIALOG_FIRST_GOAL_FAIRY_1_TEXT"),
                        primaryResponse = LocalizationHelper.GetLocalizedStringObject("CHAR_DIALOG_FIRST_GOAL_FAIRY_1_PRIMARY")
                    },
                    new CharacterDialog {
                        character = CharacterDialogCharacter.Fairy,
                        text = () => LocalizationHelper.GetLocalizedString("CHAR_DIALOG_FIRST_GOAL_FAIRY_2_TEXT"),
                        primaryResponse = LocalizationHelper.GetLocalizedStringObject("CHAR_DIALOG_FIRST_GOAL_FAIRY_2_PRIMARY")
                    },
                    new CharacterDialog {
                        character = CharacterDialogCharacter.Fairy,
                        text = () => LocalizationHelper.GetLocalizedString("CHAR_DIALOG_FIRST_GOAL_FAIRY_3_TEXT"),
                        primaryResponse = LocalizationHelper.GetLocalizedStringObject("CHAR_DIALOG_FIRST_GOAL_FAIRY_3_PRIMARY")
                    },
                    new CharacterDialog {
                        character = CharacterDialogCharacter.Fairy,
                        text = () => LocalizationHelper.GetLocalizedString("CHAR_DIALOG_FIRST_GOAL_FAIRY_4_TEXT"),
                        primaryResponse = LocalizationHelper.GetLocalizedStringObject("CHAR_DIALOG_FIRST_GOAL_FAIRY_4_PRIMARY")
                    },
                    new CharacterDialog {
                        character = CharacterDialogCharacter.Fairy,
                        text = () => LocalizationHelper.GetLocalizedString("CHAR_DIALOG_FIRST_GOAL_FAIRY_5_TEXT_NEW", CurrencyManager.FormatCurrencyWithSprite(AscendGoalController.ASCEND_CHIP_GOAL, CurrencyType.PokerChips)),
                        primaryResponse = LocalizationHelper.GetLocalizedStringObject("CHAR_DIALOG_FIRST_GOAL_FAIRY_5_PRIMARY")
                    },
                    new CharacterDialog {
                        character = CharacterDialogCharacter.Fairy,
                        text = () => LocalizationHelper.GetLocalizedString("CHAR_DIALOG_FIRST_GOAL_FAIRY_6_TEXT"),
                        primaryResponse = LocalizationHelper.GetLocalizedStringObject("CHAR_DIALOG_FIRST_GOAL_FAIRY_6_PRIMARY")
                    },
                },
            }
        },


        // Second Phase intro
        {CharacterDialogKey.Phase3Start, new CharacterDialogList {
            dialogKey = CharacterDialogKey.Phase3Start,
            dialogs = new List<CharacterDialog> {
                new CharacterDialog {
                    // DialogManager requests this list once total earned PokerChips reach
                    // AscendGoalController.ASCEND_CHIP_GOAL. The first step's primary label is
                    // built with the formatted chip goal as an argument when the static table is
                    // initialized, not inside a lambda, so that value is fixed then. Speakers run
                    // Fairy for three steps, Jester for the next four, then Fairy for the last
                    // four.
                    character = CharacterDialogCharacter.Fairy,
                    text = () => LocalizationHelper.GetLocalizedString("CHAR_DIALOG_PHASE_3_START_1"),
                    primaryResponse = LocalizationHelper.GetLocalizedStringObject("CHAR_DIALOG_PHASE_3_START_1_PRIMARY", CurrencyManager.FormatCurrencyWithSprite(AscendGoalController.ASCEND_CHIP_GOAL, CurrencyType.PokerChips))
                },
                new CharacterDialog {
                    character = CharacterDialogCharacter.Fairy,
                    text = () => LocalizationHelper.GetLocalizedString("CHAR_DIALOG_PHASE_3_START_2"),
                    primaryResponse = LocalizationHelper.GetLocalizedStringObject("CHAR_DIALOG_PHASE_3_START_2_PRIMARY")
                },
                new CharacterDialog {
                    character = CharacterDialogCharacter.Fairy,
                    text = () => LocalizationHelper.GetLocalizedString("CHAR_DIALOG_PHASE_3_START_3"),
                    primaryResponse = LocalizationHelper.GetLocalizedStringObject("CHAR_DIALOG_PHASE_3_START_3_PRIMARY")
                },
                new CharacterDialog {
                    character = CharacterDialogCharacter.Jester,
                    text = () => LocalizationHelper.GetLocalizedString("CHAR_DIALOG_PHASE_3_START_4"),
                    primaryResponse = LocalizationHelper.GetLocalizedStringObject("CHAR_DIALOG_PHASE_3_START_4_PRIMARY")
                },
                new CharacterDialog {
                    character = CharacterDialogCharacter.Jester,
                    text = () => LocalizationHelper.GetLocalizedString("CHAR_DIALOG_PHASE_3_START_5"),
                    primaryResponse = LocalizationHelper.GetLocalizedStringObject("CHAR_DIALOG_PHASE_3_START_5_PRIMARY")
                },
                new CharacterDialog {
                    character = CharacterDialogCharacter.Jester,
                    text = () => LocalizationHelper.GetLocalizedString("CHAR_DIALOG_PHASE_3_START_6"),
                    primaryResponse = LocalizationHelper.GetLocalizedStringObject("CHAR_DIALOG_PHASE_3_START_6_PRIMARY")
                },
                new CharacterDialog {
                    character = CharacterDialogCharacter.Jester,
                    text = () => LocalizationHelper.GetLocalizedString("CHAR_DIALOG_PHASE_3_START_7"),
                    primaryResponse = LocalizationHelper.GetLocalizedStringObject("CHAR_DIALOG_PHASE_3_START_7_PRIMARY")
                },
                new CharacterDialog {
                    character = CharacterDialogCharacter.Fairy,
                    text = () => LocalizationHelper.GetLocalizedString("CHAR_DIALOG_PHASE_3_START_8"),
                    primaryResponse = LocalizationHelper.GetLocalizedStringObject("CHAR_DIALOG_PHASE_3_START_8_PRIMARY")
                },
                new CharacterDialog {
                    character = CharacterDialogCharacter.Fairy,
                    text = () => LocalizationHelper.GetLocalizedString("CHAR_DIALOG_PHASE_3_START_9"),
                    primaryResponse = LocalizationHelper.GetLocalizedStringObject("CHAR_DIALOG_PHASE_3_START_9_PRIMARY")
                },
                new CharacterDialog {
                    character = CharacterDialogCharacter.Fairy,
                    text = () => LocalizationHelper.GetLocalizedString("CHAR_DIALOG_PHASE_3_START_10"),
                    primaryResponse = LocalizationHelper.GetLocalizedStringObject("CHAR_DIALOG_PHASE_3_START_10_PRIMARY")
                },
                new CharacterDialog {
                    character = CharacterDialogCharacter.Fairy,
                    text = () => LocalizationHelper.GetLocalizedString("CHAR_DIALOG_PHASE_3_START_11"),
                    primaryResponse = LocalizationHelper.GetLocalizedStringObject("CHAR_DIALOG_PHASE_3_START_11_PRIMARY")
                }
            },
        }
        },
        // Joker game over
        {CharacterDialogKey.JesterGameOver, new CharacterDialogList {
            dialogKey = CharacterDialogKey.JesterGameOver,
            dialogs = new List<CharacterDialog> {
                    new CharacterDialog {
                        // DialogManager requests this list once
                        // GlobalDataStore.ds.jokerDamageTaken reaches
                        // JesterHealthGoalController.GOAL. The Jester speaks the first two steps
                        // and the Fairy the last three. Only the fifth step has a secondary
                        // response, and no action is attached to it, so choosing it just closes
                        // the dialog.
                        character = CharacterDialogCharacter.Jester,
                        text = () => LocalizationHelper.GetLocalizedString("CHAR_DIALOG_JESTER_GAME_OVER_1"),
                        primaryResponse = LocalizationHelper.GetLocalizedStringObject("CHAR_DIALOG_JESTER_GAME_OVER_1_PRIMARY")
                    },
                    new CharacterDialog {
                        character = CharacterDialogCharacter.Jester,
                        text = () => LocalizationHelper.GetLocalizedString("CHAR_DIALOG_JESTER_GAME_OVER_2"),
                        primaryResponse = LocalizationHelper.GetLocalizedStringObject("CHAR_DIALOG_JESTER_GAME_OVER_2_PRIMARY")
                    },
                    new CharacterDialog {
                        character = CharacterDialogCharacter.Fairy,
                        text = () => LocalizationHelper.GetLocalizedString("CHAR_DIALOG_JESTER_GAME_OVER_3"),
                        primaryResponse = LocalizationHelper.GetLocalizedStringObject("CHAR_DIALOG_JESTER_GAME_OVER_3_PRIMARY")
                    },
                    new CharacterDialog {
                        character = CharacterDialogCharacter.Fairy,
                        text = () => LocalizationHelper.GetLocalizedString("CHAR_DIALOG_JESTER_GAME_OVER_4"),
                        primaryResponse = LocalizationHelper.GetLocalizedStringObject("CHAR_DIALOG_JESTER_GAME_OVER_4_PRIMARY")
                    },
                    new CharacterDialog {
                        character = CharacterDialogCharacter.Fairy,
                        text = () => LocalizationHelper.GetLocalizedString("CHAR_DIALOG_JESTER_GAME_OVER_5"),
                        primaryResponse = LocalizationHelper.GetLocalizedStringObject("CHAR_DIALOG_JESTER_GAME_OVER_5_PRIMARY"),
                        secondaryResponse = LocalizationHelper.GetLocalizedStringObject("CHAR_DIALOG_JESTER_GAME_OVER_5_SECONDARY"),
                        onPrimaryResponse = () => {
                            // Runs before ResetAll, so whatever Save writes reflects the state
                            // before the reset.
                            GlobalDataStore.Save(true);
                            // After this action returns, DialogController still adds
                            // JesterGameOver to GlobalDataStore.ds.seenDialogs and raises
                            // OnDialogSeen. That record lands in whatever ds refers to after the
                            // reset.
                            GlobalDataStore.ResetAll();
                        }
                    },
                }
            }
        }
    };
}
