using TMPro;
using UnityEngine;

/// <summary>
/// One shared tooltip view. The object that last showed it owns it until it hides it, so hiding by
/// any other object leaves it in place.
/// </summary>
public class TooltipManager : MonoBehaviour
{
    private static TooltipManager instance;
    private static GameObject owner;

    public GameObject tooltipRoot;
    public TMP_Text titleText;
    public TMP_Text bodyText;
    /// <summary>
    /// World offset of the view from the anchor it is shown at.
    /// </summary>
    public Vector3 offset;

    private void Awake()
    {
        instance = this;
        tooltipRoot.SetActive(false);
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
            owner = null;
        }
    }

    /// <summary>
    /// Fills the view from the config (the title line hides when the title is empty), places it at
    /// the anchor and makes the owner its owner.
    /// </summary>
    public static void ShowTooltip(GameObject owner, TooltipConfig config, Transform anchor)
    {
        if (instance == null)
        {
            Debug.LogWarning("TooltipManager.ShowTooltip called before an instance was initialized.");
            return;
        }

        TooltipManager.owner = owner;
        instance.titleText.text = config.title;
        instance.titleText.gameObject.SetActive(!string.IsNullOrEmpty(config.title));
        instance.bodyText.text = config.text;
        instance.tooltipRoot.transform.position = anchor.position + instance.offset;
        instance.tooltipRoot.SetActive(true);
    }

    public static void HideTooltip(GameObject owner)
    {
        if (!IsOwner(owner))
        {
            return;
        }

        TooltipManager.owner = null;
        instance.tooltipRoot.SetActive(false);
    }

    public static bool IsOwner(GameObject owner)
    {
        return owner != null && TooltipManager.owner == owner;
    }
}
