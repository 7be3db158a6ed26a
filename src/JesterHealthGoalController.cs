/*
 * Each frame shows the jester's remaining health out of 1e9 and fills the bar in proportion.
 * Example: 2.5e8 damage shows 7.5e8 / 1e9 with a fill of 0.75, and damage above the goal clamps
 * the fill to 0. Once the JesterGameOver dialog has been seen, it shows total damage and an empty
 * bar instead.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class JesterHealthGoalController : MonoBehaviour
{
    public Image filledBar;
    public TMP_Text text;

    public static readonly BigDecimal GOAL = 1e9;
    
    private void Update()
    {
        var curDamage = GlobalDataStore.ds.jokerDamageTaken;
        var healthRemaining = GOAL - curDamage;
        if (GlobalDataStore.ds.seenDialogs.Contains(CharacterDialogKey.JesterGameOver))
        {
            text.text = NumberFormatter.FormatBigInteger(curDamage);
            filledBar.fillAmount = 0;
            return;
        }
        var curFill = Mathf.Clamp((float)(healthRemaining / GOAL), 0, 1);
        text.text = NumberFormatter.FormatBigInteger(healthRemaining) + " / " + NumberFormatter.FormatBigInteger(GOAL);
        filledBar.fillAmount = curFill;
    }
}
