/*
 * Carries a card from one evaluation to the next. Each evaluation adds the card copied on the
 * previous evaluation to the hand and scores it. It then records the highest card of the current
 * hand, one rarity step higher, as the card for the next evaluation. The copied card and the card
 * just used both live in the stored data, and the tooltip reads the latter. The first evaluation,
 * with nothing copied yet, scores the plain hand and reports no trigger.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CopyHighestCardJoker : BaseJoker<JokerCopyHighestCardData>
{
    public CopyHighestCardJoker(JokerType jokerType, JokerGeneralType generalType, CardRarity cardRarity, string nameLocalizationKey, string tooltipLocalizationKey) : base(jokerType, generalType, cardRarity, nameLocalizationKey, tooltipLocalizationKey)
    {
    }
    
    public override IDataStoreJokerStoredData CreateData()
    {
        return new JokerCopyHighestCardData();
    }

    public override string GetLocalizedTooltipText(IDataStoreJokerStoredData storedData)
    {
        var actingAsCard = GetActingAsCard(storedData);
        return LocalizationHelper.GetLocalizedString(tooltipLocalizationKey, GetCardName(actingAsCard), GetCardRarity(actingAsCard));
    }

    public override EvaluationResult EvaluateHand(List<Card> hand, DataStoreHand dataStoreHand, IDataStoreJokerStoredData storedData, out bool didTrigger)
    {
        var jokerData = storedData as JokerCopyHighestCardData;

        // Copies the hand so that adding the stored card never changes the caller's list. A null
        // hand is scored as empty.
        List<Card> actualHandToEvaluate = hand != null ? new List<Card>(hand) : new List<Card>();
        if (jokerData != null && jokerData.copiedCard != null)
        {
            actualHandToEvaluate.Add(jokerData.copiedCard);
        }
        
        var result = HandEvaluator.EvaluateHand(actualHandToEvaluate, dataStoreHand);
        // True only when a copied card existed and HandEvaluator listed it among the cards forming
        // the result.
        didTrigger = jokerData != null && jokerData.copiedCard != null && result.involvedCards.Contains(jokerData.copiedCard);
        if (jokerData != null)
        {
            // Set before copiedCard is replaced, so the tooltip names the card that was just
            // played alongside the hand, not the one queued for the next evaluation.
            jokerData.currentlyActingAsCard = jokerData.copiedCard;
        
            // Searches the original hand, not actualHandToEvaluate, so the carried copy is never
            // copied again from itself.
            var highestCard = FindHighestCard(hand);
        
            // The new copy's rarity is the next enum value, clamped at Eternal. An Eternal card
            // therefore stays Eternal, and a card one step below becomes Eternal.
            if (highestCard != null)
            {
                // Update the stored copy. We make a simple shallow copy, but we can also create a deep copy. If we
                // want to make a copy that allows for level ups changing the mapped level, then we need to deep copy
                // the card, otherwise we can maintain the same card instance
                jokerData.copiedCard = new Card()
                {
                    Value = highestCard.Value,
                    Suit = highestCard.Suit,
                    CardPowerType = highestCard.CardPowerType,
                    CardPower = highestCard.CardPower,
                    Rarity = (CardRarity)Mathf.Min((int)CardRarity.Eternal, (int)highestCard.Rarity + 1)
                };
            }
        }

        return result;
    }

    private static Card FindHighestCard(List<Card> hand)
    {
        if (hand == null || hand.Count == 0)
        {
            return null;
        }

        // Ties on GetValueScore go to the earliest card in the hand, because OrderByDescending
        // keeps the original order of equal keys.
        return hand.OrderByDescending(HandEvaluator.GetValueScore).First();
    }

    private static Card GetActingAsCard(IDataStoreJokerStoredData storedData)
    {
        if(storedData == null) return null;
        var jokerData = storedData as JokerCopyHighestCardData;
        return jokerData.currentlyActingAsCard;
    }
    
    /// <summary>
    /// A null card, such as an unset acting-as card, yields an empty string here and in
    /// GetCardRarity.
    /// </summary>
    private static string GetCardName(Card card)
    {
        if(card == null) return "";
        // Value and Suit are sequences, so a card holding several values or suits lists all of
        // them through Listify.
        var valuesText = LocalizationHelper.Listify(card.Value.Select(x => CardController.GetFullText(x)));
        var suitsText = LocalizationHelper.Listify(card.Suit.Select(x => CardController.GetText(x)));
        return LocalizationHelper.GetLocalizedString("CARD_TOOLTIP_TITLE", new { value = valuesText, suit = suitsText });
    }
    
    private static string GetCardRarity(Card card)
    {
        if(card == null) return "";
        return CardData.RarityToText(card.Rarity);
    }
}
