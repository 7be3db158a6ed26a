/*
 * Keeps one BuffController per buff type under a content root and shows or hides each one to match
 * a dictionary of stack lists. Controllers are created on first use from a prefab and kept in a
 * dictionary, so they are reused on later binds and never destroyed. Types with a non-empty list
 * are activated and bound; types with no list or an empty one are deactivated.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuffRowController : MonoBehaviour
{
    [SerializeField] private BuffController buffControllerPrefab;
    [SerializeField] private Transform contentRoot;

    /// <summary>
    /// Holds one controller per buff type; entries are only added, never removed.
    /// </summary>
    private readonly Dictionary<BuffType, BuffController> controllerInstances = new();
    /// <summary>
    /// Reused on every sync so that collecting the keys does not allocate a new list.
    /// </summary>
    private readonly List<BuffType> keysBuffer = new();

    // Called by your main buff UI manager
    public void Bind(Dictionary<BuffType, LinkedList<IBuff>> buffs)
    {
        SyncControllers(buffs);
    }

    private void SyncControllers(Dictionary<BuffType, LinkedList<IBuff>> buffs)
    {
        if (buffs == null)
        {
            // A null dictionary hides every controller instead of failing.
            HideAllControllers();
            return;
        }

        keysBuffer.Clear();
        foreach (var kvp in buffs)
        {
            keysBuffer.Add(kvp.Key);
        }

        for (int i = 0; i < keysBuffer.Count; i++)
        {
            var buffType = keysBuffer[i];
            if (!buffs.TryGetValue(buffType, out var stack)) continue;

            var controller = GetOrCreateController(buffType);
            if (controller == null) continue;

            bool hasStacks = stack != null && stack.Count > 0;
            // An empty or null list keeps the controller but hides it; only non-empty lists are
            // rebound.
            controller.gameObject.SetActive(hasStacks);

            if (hasStacks)
            {
                controller.Bind(buffType, stack);
            }
        }

        // Hides controllers whose type is no longer in the dictionary, or whose list has become
        // empty.
        foreach (var kvp in controllerInstances)
        {
            if (buffs.TryGetValue(kvp.Key, out var stack) && stack != null && stack.Count > 0) continue;
            kvp.Value.gameObject.SetActive(false);
        }
    }

    private BuffController GetOrCreateController(BuffType buffType)
    {
        if (controllerInstances.TryGetValue(buffType, out var existingController))
        {
            return existingController;
        }

        if (buffControllerPrefab == null)
        {
            // With no prefab assigned, nothing is created and the caller skips this type.
            return null;
        }
        
        // Falls back to this object's own transform as the parent when no content root is set.
        var parent = contentRoot == null ? transform : contentRoot;
        var instance = Instantiate(buffControllerPrefab, parent);
        // Names the instance with the enum value followed by " Buff", which makes it easy to find
        // in the hierarchy.
        instance.name = $"{buffType} Buff";
        controllerInstances[buffType] = instance;
        return instance;
    }

    private void HideAllControllers()
    {
        foreach (var controller in controllerInstances.Values)
        {
            controller.gameObject.SetActive(false);
        }
    }
}
