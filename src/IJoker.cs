/*
 * Contract for every joker: type, general type and rarity, localized name and tooltip built from
 * per-joker stored data, hand evaluation that reports whether it triggered, and creation of that
 * data.
 */
using System.Collections.Generic;

public interface IJoker
{
    JokerType JokerType { get; }
    JokerGeneralType GeneralType { get; }
    CardRarity Rarity { get; }
    string GetLocalizedName(IDataStoreJokerStoredData storedData);
    string GetLocalizedTooltipText(IDataStoreJokerStoredData storedData);
    EvaluationResult EvaluateHand(List<Card> hand, DataStoreHand dataStoreHand, IDataStoreJokerStoredData storedData, out bool didTrigger);
    IDataStoreJokerStoredData CreateData();
}
