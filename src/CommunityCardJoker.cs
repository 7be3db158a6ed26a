/*
 * Adds one fixed extra card (actsAs) to every hand before HandEvaluator scores it. Reports a
 * trigger only when that card is among the cards making up the result. The tooltip names the card.
 */
using System.Linq;

using System.Collections.Generic;
public class CommunityCardJoker : BaseJoker<JokerNoData>
{
    private readonly Card actsAs;

    public CommunityCardJoker(JokerType jokerType, JokerGeneralType generalType, CardRarity cardRarity,
        string nameLocalizationKey, string tooltipLocalizationKey, Card actsAs) :
        base(jokerType, generalType, cardRarity, nameLocalizationKey, tooltipLocalizationKey)
    {
        this.actsAs = actsAs;
    }

    public override string GetLocalizedTooltipText(IDataStoreJokerStoredData storedData)
    {
        return LocalizationHelper.GetLocalizedString(tooltipLocalizationKey, DeckViewerCardContainer.GetCardTitle(actsAs));
    }

    public override EvaluationResult EvaluateHand(List<Card> hand, DataStoreHand dataStoreHand, IDataStoreJokerStoredData storedData, out bool didTrigger)
    {
        // Concat builds a new list, so the caller's hand is not modified by adding the extra card.
        var computedHand = hand.Concat(new List<Card>()
        {
            actsAs
        }).ToList();
        var evaluationResult = HandEvaluator.EvaluateHand(computedHand, dataStoreHand);
        // A hand whose result does not use the extra card still gets the evaluator's result, but
        // reports no trigger.
        didTrigger = evaluationResult.involvedCards.Contains(actsAs);
        return evaluationResult;
    }
    
    public override IDataStoreJokerStoredData CreateData()
    {
        return new JokerNoData();
    }
}
