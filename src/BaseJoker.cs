/*
 * Base class for jokers that stores the joker's type, general type, rarity and two localization
 * keys. By default, name and tooltip are looked up from those keys and ignore the stored data. By
 * default, a hand is scored by HandEvaluator as it is and never counts as a trigger. Subclasses
 * override these methods and supply CreateData for their own state.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class BaseJoker<T> : IJoker where T : IDataStoreJokerStoredData
{
    private readonly JokerType jokerType;
    private readonly JokerGeneralType generalType;
    private readonly CardRarity cardRarity;
    protected readonly string nameLocalizationKey;
    protected readonly string tooltipLocalizationKey;

    public virtual JokerType JokerType => jokerType;
    public virtual JokerGeneralType GeneralType => generalType;
    
    public virtual CardRarity Rarity => cardRarity;

    public BaseJoker(JokerType jokerType, JokerGeneralType generalType, CardRarity cardRarity, string nameLocalizationKey, string tooltipLocalizationKey)
    {
        this.jokerType = jokerType;
        this.generalType = generalType;
        this.cardRarity = cardRarity;
        this.tooltipLocalizationKey = tooltipLocalizationKey;
        this.nameLocalizationKey = nameLocalizationKey;
    }

    public virtual string GetLocalizedTooltipText(IDataStoreJokerStoredData storedData)
    {
        return LocalizationHelper.GetLocalizedString(tooltipLocalizationKey);
    }

    public virtual string GetLocalizedName(IDataStoreJokerStoredData storedData)
    {
        return LocalizationHelper.GetLocalizedString(nameLocalizationKey);
    }

    /// <summary>
    /// The default leaves the hand unchanged and always reports no trigger, so a joker that only
    /// overrides text adds nothing to scoring.
    /// </summary>
    public virtual EvaluationResult EvaluateHand(List<Card> hand, DataStoreHand dataStoreHand, IDataStoreJokerStoredData storedData, out bool didTrigger)
    {
        didTrigger = false;
        return HandEvaluator.EvaluateHand(hand, dataStoreHand);
    }

    /// <summary>
    /// Each subclass returns a fresh state object of its own kind. That object is later handed back
    /// as storedData to EvaluateHand and the tooltip methods, which cast it to the type they
    /// expect.
    /// </summary>
    public abstract IDataStoreJokerStoredData CreateData();
}
