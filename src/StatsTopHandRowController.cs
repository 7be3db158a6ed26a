/*
 * Fills three text fields from one EvaluationResult: the hand type's readable name, the score
 * formatted as coins with a sprite, and the multiplier.
 */
using TMPro;
using UnityEngine;

/// <summary>
/// Displays one of the player's best hands.
/// </summary>
public class StatsTopHandRowController : MonoBehaviour
{
    public TMP_Text handTypeNameText;
    public TMP_Text scoreText;
    public TMP_Text multiplierText;

    public void Bind(EvaluationResult result)
    {
        handTypeNameText.text = HandEvaluator.ToHumanString(result.handType);
        scoreText.text = CurrencyManager.FormatCurrencyWithSprite(result.score, CurrencyType.Coins);
        // The 0.## format drops trailing zeros and rounds to two places: 2.5 shows as x2.5, 3 as
        // x3, and 1.256 as x1.26.
        multiplierText.text = $"x{result.multiplier:0.##}";
    }
}
