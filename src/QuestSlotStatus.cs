public enum QuestSlotStatus
{
    Filled, // Active quest
    Filling, // Pulling a new quest from the pool
    Claimed, // Completed and claimed, waiting for deletion
}

public enum QuestType {
    Quest,
    Achievement
}
