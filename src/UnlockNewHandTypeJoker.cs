/*
 * Scores hands with one extra hand type passed to HandEvaluator. If the resulting type is in
 * multipliedHandTypes, it multiplies the score alone by a fixed factor. It keeps no stored state.
 */
using System.Collections.Generic;

public class UnlockNewHandTypeJoker : BaseJoker<JokerNoData>
{
    private readonly HandType unlockedHandType;
    private readonly HashSet<HandType> multipliedHandTypes;
    private readonly float multiplier;
    
    public UnlockNewHandTypeJoker(JokerType jokerType, JokerGeneralType generalType, CardRarity cardRarity, string nameLocalizationKey, string tooltipLocalizationKey, HandType unlockedHandType, HashSet<HandType> multipliedHandTypes, float multiplier) : base(jokerType, generalType, cardRarity, nameLocalizationKey, tooltipLocalizationKey)
    {
        this.unlockedHandType = unlockedHandType;
        this.multipliedHandTypes = multipliedHandTypes;
        this.multiplier = multiplier;
    }

    public override IDataStoreJokerStoredData CreateData()
    {
        return new JokerNoData();
    }

    public override EvaluationResult EvaluateHand(List<Card> hand, DataStoreHand dataStoreHand, IDataStoreJokerStoredData storedData, out bool didTrigger)
    {
        // A new one-element set is built on each call and passed as HandEvaluator's third
        // argument.
        var result = HandEvaluator.EvaluateHand(hand, dataStoreHand, new HashSet<HandType>()
        {
            unlockedHandType
        });
        // The set is the constructor's instance, and it may hold types other than the unlocked
        // one. Any of those types in the result triggers the bonus.
        didTrigger = multipliedHandTypes.Contains(result.handType);
        // Only the score is scaled here, with the result's multiplier left as it was. A factor of
        // 2 turns a score of 50 into 100.
        result.score *= didTrigger ? multiplier : 1;
        return result;
    }
}
