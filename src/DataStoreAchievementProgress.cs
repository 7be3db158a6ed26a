/*
 * Saved progress toward one achievement: the amount accumulated and the tiers already claimed.
 */
using MessagePack;

[MessagePackObject]
public class DataStoreAchievementProgress
{
    [Key(0)]
    public float totalProgress;

    [Key(1)]
    public int claimedTiers;
}
