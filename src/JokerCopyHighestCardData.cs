/*
 * Serialized joker state: a copied card and the card it currently acts as.
 */
using MessagePack;

[MessagePackObject]
public class JokerCopyHighestCardData : IDataStoreJokerStoredData
{
    [Key(0)]
    public Card copiedCard;

    [Key(1)]
    public Card currentlyActingAsCard;
}
