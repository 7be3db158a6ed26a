/*
 * One quest slot's saved state. A slot fills over QuestManager's fill time, measured from
 * fillStartGameTime on the global game clock.
 */
using MessagePack;

[MessagePackObject]
public class DataStoreQuestSlot
{
    [Key(0)]
    public QuestSlotStatus status = QuestSlotStatus.Filling;

    [Key(1)]
    public Quest quest;

    [Key(2)]
    public double fillStartGameTime;

    [Key(3)]
    public QuestType questType;

    /// <summary>
    /// The result is not clamped: once the fill time has passed, the remaining time goes negative
    /// and GetFillElapsedPct goes past 1.
    /// </summary>
    public float GetFillRemainingSec()
    {
        var elapsed = GlobalDataStore.ds.elapsedGameTime - fillStartGameTime;
        return (float)(QuestManager.GetQuestSlotFillTimeSec() - elapsed);
    }

    public float GetFillElapsedPct()
    {
        return (float)((GlobalDataStore.ds.elapsedGameTime - fillStartGameTime) / QuestManager.GetQuestSlotFillTimeSec());
    }
}
