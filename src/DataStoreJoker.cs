/*
 * The joker attached to a hand: its type plus data stored for that type.
 */
using MessagePack;

[MessagePackObject]
public class DataStoreJoker
{
    [Key(0)]
    public JokerType jokerType;

    [Key(1)]
    public IDataStoreJokerStoredData jokerData;
}
