using MessagePack;

/// <summary>
/// A joker's saved state. Saved polymorphically under the union keys below, which must stay stable
/// so that older saves still read correctly.
/// </summary>
[Union(0, typeof(JokerNoData))]
[Union(1, typeof(JokerStreakData))]
[Union(2, typeof(JokerCopyHighestCardData))]
[Union(3, typeof(JokerIncrementalBonusData))]
public interface IDataStoreJokerStoredData
{
}
