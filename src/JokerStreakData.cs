/*
 * Serialized joker state: a streak length and the last hand type.
 */
using MessagePack;

[MessagePackObject]
public class JokerStreakData : IDataStoreJokerStoredData
{
    [Key(0)]
    public int streakSize;

    [Key(1)]
    public HandType lastHandType;
}
