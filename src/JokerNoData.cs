/*
 * Stored data for a joker that keeps no extra state.
 */
using MessagePack;
using UnityEngine;

[MessagePackObject]
public class JokerNoData : IDataStoreJokerStoredData
{

}
