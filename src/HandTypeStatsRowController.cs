/*
 * Fills one stats row's four labels for a hand type: its readable name, hands played, and total
 * and average score, each score formatted as coins with the currency sprite.
 */
using TMPro;
using UnityEngine;

/// <summary>
/// Displays the totals for a single hand type.
/// </summary>
public class HandTypeStatsRowController : MonoBehaviour
{
    public TMP_Text handTypeNameText;
    public TMP_Text handsPlayedText;
    public TMP_Text totalEarnedText;
    public TMP_Text averageEarnedText;

    public void Bind(HandType handType, DataStoreHandTypeStats stats)
    {
        // StatsScreenController passes null for hand types that have no stats entry, so a fresh
        // instance lets those rows bind instead of failing on the field reads below.
        if (stats == null)
        {
            stats = new DataStoreHandTypeStats();
        }

        handTypeNameText.text = HandEvaluator.ToHumanString(handType);
        handsPlayedText.text = stats.handsPlayed.ToString();
        totalEarnedText.text = CurrencyManager.FormatCurrencyWithSprite(stats.totalScore, CurrencyType.Coins);
        averageEarnedText.text = CurrencyManager.FormatCurrencyWithSprite(stats.GetAverageScore(), CurrencyType.Coins);
    }
}
