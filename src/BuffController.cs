/*
 * Shows one buff type as an icon with a stack count, a duration fill and a hover tooltip, all read
 * from a linked list of stacks handed in by Bind. Bind sets the type and list, and the icon and
 * the first readings are drawn from them; after that, Update re-reads the same list every frame so
 * counts and timers follow changes made elsewhere. Remaining time comes from the first node alone,
 * while the tooltip description comes from the last node. The tooltip is shown on pointer enter
 * and hidden on exit or disable, and it is refreshed each frame only while this object owns it.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BuffController : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField] private Image iconImage;
    [SerializeField] private Image durationFillImage;
    [SerializeField] private TMP_Text stackCountText;
    [SerializeField] private RectTransform tooltipAnchor;

    //Data used to display the buff
    [SerializeField] private BuffData buffData;
    /// <summary>
    /// Set only by Bind; selects the icon and the localization keys in buffData.
    /// </summary>
    private BuffType buffType;
    /// <summary>
    /// The list is held by reference, not copied, so later changes to it show up on the next
    /// Update.
    /// </summary>
    private LinkedList<IBuff> boundStacks;
    
    /// <summary>
    /// The icon is set only here, since the type does not change between binds; stack count and
    /// fill are also refreshed every frame by Update.
    /// </summary>
    public void Bind(BuffType type, LinkedList<IBuff> stacks)
    {
        buffType = type;
        boundStacks = stacks;
        UpdateIcon();
        UpdateStackCount();
        UpdateFillAmount();
    }

    private void Update()
    {
        if (!isActiveAndEnabled) return;

        UpdateStackCount();
        UpdateFillAmount();
        // Rebuilds the tooltip text every frame so its stack count and remaining time stay current
        // while it is open.
        MaybeUpdateTooltip();
    }

    private void MaybeUpdateTooltip()
    {
        // Other buffs' tooltips are left alone; only the controller that opened the tooltip
        // refreshes it.
        if (!TooltipManager.IsOwner(gameObject)) return;

        TooltipManager.ShowTooltip(
            gameObject,
            new TooltipConfig
            {
                title = GetBuffName(),
                text = BuildTooltipBody()
            },
            tooltipAnchor);
    }
    
    private void OnDisable()
    {
        // Closes this buff's tooltip when the row deactivates it, so the tooltip is not left open
        // with no buff under it.
        TooltipManager.HideTooltip(gameObject);
    }

    // --- Icon + UI updates ---

    private void UpdateIcon()
    {
        var icon = buffData.GetIcon(buffType);
        iconImage.sprite = icon;
        iconImage.enabled = icon != null;
    }

    private void UpdateStackCount()
    {
        // The custom format "#" turns a count of zero into an empty string, so an empty list shows
        // no number.
        stackCountText.text = boundStacks.Count.ToString("#");
    }

    private void UpdateFillAmount()
    {
        if (boundStacks == null || boundStacks.Count == 0)
        {
            durationFillImage.fillAmount = 0f;
            return;
        }

        // Uses the first stack's full duration as the denominator, matching the stack that
        // GetLongestRemainingDuration measures.
        float totalDuration = boundStacks.First.Value.GetDuration();
        float longestRemainingDuration = GetLongestRemainingDuration();
        // Example: duration 10 and 6 seconds left gives a fill of 0.6; Clamp01 keeps the result
        // between 0 and 1.
        durationFillImage.fillAmount = Mathf.Clamp01(longestRemainingDuration / totalDuration);
    }
    
    //This is a fun one. Because the linkedlist is sorted in increasing expiration date, this is actually the least remaining duration
    private float GetLongestRemainingDuration()
    {
        if (boundStacks == null || boundStacks.Count == 0)
        {
            return 0f;
        }
        double currentTime = GlobalDataStore.ds.elapsedGameTime;
        float totalDuration = boundStacks.First.Value.GetDuration();
        // Example: StartTime 100, current time 104 and duration 10 give 4 elapsed and 6 left; once
        // past the end, Max returns 0 rather than a negative value.
        double elapsedTime = currentTime - boundStacks.First.Value.StartTime;
        return Mathf.Max(0f, (float)(totalDuration - elapsedTime));
    }

    // --- TOOLTIP HOVER INTEGRATION ---

    public void OnPointerEnter(PointerEventData eventData)
    {
        TooltipManager.ShowTooltip(
            gameObject,
            new TooltipConfig
            {
                title = GetBuffName(),
                text = BuildTooltipBody()
            },
            tooltipAnchor);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        TooltipManager.HideTooltip(gameObject);
    }

    // --- TOOLTIP BUILDING ---

    private string GetBuffName()
    {
        return LocalizationHelper.GetLocalizedString(buffData.GetBuffNameLocalizationKey(buffType));
    }

    private string GetBuffDescription()
    {
        // The description comes from the last stack in the list, and the current stack count is
        // passed in with it.
        return boundStacks.Last.Value.GetTooltipDescription(buffData.GetBuffDescriptionLocalizationKey(buffType), boundStacks.Count);
    }

    private string BuildTooltipBody()
    {
        string description = GetBuffDescription();
        string stacksLabel = LocalizationHelper.GetLocalizedString("BUFF_STACKS_LABEL", boundStacks.Count);
        // Uses the same remaining time as the fill bar, formatted by TimeFormatter.
        string remainingDurationLabel = LocalizationHelper.GetLocalizedString("BUFF_REMAINING_DURATION_LABEL", TimeFormatter.FormatTime(GetLongestRemainingDuration()));
        
        // The tooltip body has three lines: description, stack count, remaining time.
        return $"{description}\n{stacksLabel}\n{remainingDurationLabel}";
    }
}
