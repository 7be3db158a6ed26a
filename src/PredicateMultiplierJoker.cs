/*
 * Scales a result's multiplier and score by one fixed factor whenever a predicate given at
 * construction accepts the unmodified evaluation. It keeps no stored state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PredicateMultiplierJoker : BaseJoker<JokerNoData>
{
    private readonly float multiplier;
    private readonly Func<EvaluationResult, bool> predicate;
    public PredicateMultiplierJoker(JokerType jokerType, JokerGeneralType generalType, CardRarity cardRarity, string nameLocalizationKey, string tooltipLocalizationKey, float multiplier, Func<EvaluationResult, bool> predicate) : base(jokerType, generalType, cardRarity, nameLocalizationKey, tooltipLocalizationKey)
    {
        this.multiplier = multiplier;
        // A null predicate is rejected here, so EvaluateHand can call it without a check.
        this.predicate = predicate ?? throw new ArgumentNullException(nameof(predicate));
    }
    
    public override string GetLocalizedTooltipText(IDataStoreJokerStoredData storedData)
    {
        // The tooltip receives the raw float, so its display format is left to the localized
        // string.
        return LocalizationHelper.GetLocalizedString(tooltipLocalizationKey, multiplier);
    }
    
    public override IDataStoreJokerStoredData CreateData()
    {
        return new JokerNoData();
    }

    public override EvaluationResult EvaluateHand(List<Card> hand, DataStoreHand dataStoreHand, IDataStoreJokerStoredData storedData, out bool didTrigger)
    {
        var result = HandEvaluator.EvaluateHand(hand, dataStoreHand);
        // Apply bonus if the result satisfies the predicate
        didTrigger = predicate(result);
        if (!didTrigger)
        {
            return result;
        }
        // Both values are scaled. A factor of 2 on a result with multiplier 3 and score 40 gives 6
        // and 80.
        result.multiplier *= multiplier;
        result.score *= multiplier;
        
        return result;
    }
}
