/*
 * Shows the current achievements as a list of quest rows. The row bindings are rebuilt from
 * AchievementManager.GetCurrentAchievements whenever the list is enabled or an achievement
 * changes. Rows are created from the prefab on demand and reused across rebinds.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AchievementUIController : MonoBehaviour
{
    public QuestRowUIController questRowPrefab;
    public Transform questRowParent;
    public Transform spawnVfxPos;
    private readonly List<QuestRowUIController> questRowUIControllers = new List<QuestRowUIController>();

    private void Bind(IEnumerable<DataStoreQuestSlot> questSlots)
    {
        // Determine if we need to add more rows.
        int count = questSlots.Count();
        // The row list only grows; when fewer slots arrive, the extra rows are not rebound.
        if (questRowUIControllers.Count < count)
        {
            for (int i = 0, length = count - questRowUIControllers.Count; i < length; i++)
            {
                questRowUIControllers.Add(Instantiate(questRowPrefab, questRowParent));
            }
        }

        // Bind.
        // Order so that the ones that can be claimed are at the top.
        int index = 0;
        // OrderByDescending on a bool puts true first, so claimable slots fill the top rows; the
        // sort is stable, keeping source order within each group.
        foreach (var slot in questSlots.OrderByDescending(x => QuestManager.CanClaimReward(x)))
        {
            questRowUIControllers[index++].Bind(slot);
        }
        
        foreach (var controller in questRowUIControllers)
        {
            controller.SetSpawnVfxTransform(spawnVfxPos);
        }
    }

    void Start()
    {
        Bind();
    }

    void OnEnable()
    {
        AchievementManager.AchievementsUpdated += OnAnyChange;

        Bind();
    }
    
    void OnDisable()
    {
        AchievementManager.AchievementsUpdated -= OnAnyChange;
    }

    private void OnAnyChange(QuestObjectiveType questObjectiveType)
    {
        Bind();
    }

    private void Bind()
    {
        Bind(AchievementManager.GetCurrentAchievements());
    }
}
