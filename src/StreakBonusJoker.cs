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
        var casted = storedData as JokerStreakData;
        var result = HandEvaluator.EvaluateHand(hand, dataStoreHand);
        didTrigger = result.handType == casted.lastHandType;
        if (didTrigger)
        {
            casted.streakSize++;
            if (casted.streakSize > maxStreakSize)
            {
                casted.streakSize = maxStreakSize;
            }

            var streakMultiplier = GetCurrentStreakMultiplier(casted);
            result.multiplier *= streakMultiplier;
            result.score *= streakMultiplier;
        }
        else
        {
            casted.streakSize = 0;
            casted.lastHandType = result.handType;
        }
            
        return result;
    }
    
    private float GetCurrentStreakMultiplier(IDataStoreJokerStoredData storedData)
    {
        if(storedData == null) return 1f;
        var jokerData = storedData as JokerStreakData;
        return Mathf.Pow(multiplier, jokerData.streakSize);
    }
}
