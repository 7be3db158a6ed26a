/*
 * Multiplies a result's multiplier and score only when the hand is targetHandType, and grows
 * stronger each time it does. The bonus is baseMultiplier plus incrementAmount for each stored
 * increment, up to maxIncrements increments. The tooltip shows the current bonus alongside the
 * fixed parameters.
 */
using System.Collections.Generic;
using UnityEngine;

public class IncrementalBonusJoker : BaseJoker<JokerIncrementalBonusData>
{
    private readonly HandType targetHandType;
    private readonly float baseMultiplier;
    private readonly float incrementAmount;
    private readonly int maxIncrements;

    public IncrementalBonusJoker(JokerType jokerType, JokerGeneralType generalType, CardRarity cardRarity, string nameLocalizationKey, string tooltipLocalizationKey, HandType targetHandType,
        float baseMultiplier, float incrementAmount, int maxIncrements) : 
        base(jokerType, generalType, cardRarity, nameLocalizationKey, tooltipLocalizationKey)
    {
        this.targetHandType = targetHandType;
        this.baseMultiplier = baseMultiplier;
        this.incrementAmount = incrementAmount;
        this.maxIncrements = maxIncrements;
    }

    public override IDataStoreJokerStoredData CreateData()
    {
        return new JokerIncrementalBonusData();
    }

    public override string GetLocalizedTooltipText(IDataStoreJokerStoredData storedData)
    {
        // The "0.#" format shows at most one decimal, so 2.0 prints as 2 and 1.5 as 1.5. The
        // current multiplier is passed as a raw float.
        return LocalizationHelper.GetLocalizedString(tooltipLocalizationKey, HandEvaluator.ToHumanString(targetHandType), GetCurrentMultiplier(storedData), baseMultiplier.ToString("0.#"), incrementAmount.ToString("0.#"), maxIncrements);
    }

    public override EvaluationResult EvaluateHand(List<Card> hand, DataStoreHand dataStoreHand, IDataStoreJokerStoredData storedData, out bool didTrigger)
    {
        var result = HandEvaluator.EvaluateHand(hand, dataStoreHand);
        var jokerData = storedData as JokerIncrementalBonusData;

        if (result.handType != targetHandType)
        {
            didTrigger = false;
            return result;
        }
        
        // Read before incrementCount is raised, so the first matching hand gets baseMultiplier
        // alone. For example, base 1.5, increment 0.5 and max 3 give 1.5, 2, 2.5, 3, and then 3 on
        // every later match.
        var finalMultiplier = GetCurrentMultiplier(storedData);
        result.multiplier *= finalMultiplier;
        result.score *= finalMultiplier;
        // The count stops at maxIncrements, so matches beyond the cap change nothing in the stored
        // data.
        if (jokerData.incrementCount < maxIncrements)
        {
            jokerData.incrementCount++;
        }
        
        didTrigger = true;
        return result;
    }

    private float GetCurrentMultiplier(IDataStoreJokerStoredData storedData)
    {
        // Null or other-typed stored data shows the base multiplier, with no increments.
        if(storedData == null) return baseMultiplier;
        
        if (storedData is not JokerIncrementalBonusData jokerData) return baseMultiplier;
        // Min keeps any stored count above maxIncrements from raising the bonus past the cap.
        var activeIncrements = Mathf.Min(jokerData.incrementCount, maxIncrements);

        return baseMultiplier + (activeIncrements * incrementAmount);
    }
}
