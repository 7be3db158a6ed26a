/*
 * Saved rune state: the number of collectors and the start game time of the current mission.
 */
using MessagePack;

[MessagePackObject]
public class DataStoreRunes
{
    [Key(0)]
    public int runeCollectors;

    [Key(1)]
    public double currentMissionStartGameTime = double.MinValue;
}
