/*
 * Rewards playing the same hand type repeatedly. The stored data remembers the last hand type and
 * the streak length. Each repeat raises the streak, up to maxStreakSize, and scales multiplier and
 * score by multiplier raised to the streak length. Any other hand type resets the streak and
 * becomes the type to repeat.
 */
using System.Collections.Generic;
using UnityEngine;

public class StreakBonusJoker : BaseJoker<JokerStreakData>
{
    private readonly float multiplier;
    private readonly int maxStreakSize;
    
    public StreakBonusJoker(JokerType jokerType, JokerGeneralType generalType, CardRarity cardRarity, string nameLocalizationKey, string tooltipLocalizationKey, float multiplier, int maxStreakSize) : base(jokerType, generalType, cardRarity, nameLocalizationKey, tooltipLocalizationKey)
    {
        this.multiplier = multiplier;
        this.maxStreakSize = maxStreakSize;
    }

    public override IDataStoreJokerStoredData CreateData()
    {
        return new JokerStreakData();
    }

    public override string GetLocalizedTooltipText(IDataStoreJokerStoredData storedData)
    {
        return LocalizationHelper.GetLocalizedString(tooltipLocalizationKey, multiplier, GetCurrentStreakMultiplier(storedData));
    }

    public override EvaluationResult EvaluateHand(List<Card> hand, DataStoreHand dataStoreHand, IDataStoreJokerStoredData storedData, out bool didTrigger)
    {
        var jokerData = storedData as JokerStreakData;
        var result = HandEvaluator.EvaluateHand(hand, dataStoreHand);
        // Only the immediately previous evaluation's hand type counts. The streak is raised before
        // the bonus is read, so the first repeat already earns multiplier to the power 1.
        didTrigger = result.handType == jokerData.lastHandType;
        if (didTrigger)
        {
            jokerData.streakSize++;
            // With multiplier 1.5 and max 2, successive repeats give 1.5, 2.25, 2.25 and so on.
            if (jokerData.streakSize > maxStreakSize)
            {
                jokerData.streakSize = maxStreakSize;
            }

            var streakMultiplier = GetCurrentStreakMultiplier(jokerData);
            result.multiplier *= streakMultiplier;
            result.score *= streakMultiplier;
        }
        else
        {
            // A non-matching hand gets no bonus, resets the streak and becomes the new type to
            // match.
            jokerData.streakSize = 0;
            jokerData.lastHandType = result.handType;
        }
            
        return result;
    }
    
    private float GetCurrentStreakMultiplier(IDataStoreJokerStoredData storedData)
    {
        if(storedData == null) return 1f;
        var jokerData = storedData as JokerStreakData;
        // A streak of 0 gives Pow 1, so the tooltip shows a bonus of 1 before any repeat.
        return Mathf.Pow(multiplier, jokerData.streakSize);
    }
}
