/*
 * Holds one objective's requirement and the progress made toward it.
 */
using System;
using MessagePack;
using UnityEngine;

[Serializable]
[MessagePackObject(false)]
public class QuestObjective
{
    [Key(0)]
    public QuestObjectiveDefinition definition;
    [Key(1)]
    public float progress = 0;

    public bool IsComplete()
    {
        return progress >= definition.amountRequired;
    }

    public void AddProgress(float amount)
    {
        // Clamps to 0..amountRequired, so progress past the requirement is discarded.
        this.progress = Mathf.Clamp(progress + amount, 0, definition.amountRequired);
    }
}
