/*
 * Serializable quest data: a definition lists objective requirements and a currency reward, and a
 * Quest pairs a definition with per-objective progress and a paid flag. MessagePack key indices
 * fix field order in saved data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MessagePack;
using UnityEngine;

[Serializable]
[MessagePackObject(false)]
public class QuestDefinition
{
    [Key(0)]
    public List<QuestObjectiveDefinition> objectives = new List<QuestObjectiveDefinition>();
    [Key(1)]
    public CurrencyAndValue reward = new CurrencyAndValue { value = 0, currencyType = CurrencyType.Coins };
}

[Serializable]
[MessagePackObject(false)]
public class Quest
{
    [Key(0)]
    public QuestDefinition definition;
    [Key(1)]
    public List<QuestObjective> objectives = new List<QuestObjective>();
    [Key(2)]
    public bool isRewardClaimed = false;

    public Quest(QuestDefinition definition)
    {
        this.definition = definition;
        // One zero-progress entry per objective definition, in the same order.
        foreach (QuestObjectiveDefinition objective in definition.objectives)
        {
            objectives.Add(new QuestObjective { definition = objective, progress = 0 });
        }
    }

    public bool IsComplete()
    {
        // All over an empty list is true, so a quest with no objectives counts as complete.
        return objectives.All(o => o.IsComplete());
    }
}
