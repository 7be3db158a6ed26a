/*
 * Serialized joker state holding a single integer increment counter.
 */
using MessagePack;

[MessagePackObject]
public class JokerIncrementalBonusData : IDataStoreJokerStoredData
{
    [Key(0)]
    public int incrementCount;
}
