using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class InputManager
{
    private static readonly List<RaycastResult> raycastResults = new List<RaycastResult>();
    
    // If the mouse is hovering over a window that does not block click-through,
    // it will also return true for the clicked GameObject if there is one underneath
    public static bool IsMouseOverUI()
    {
        // Any selected EventSystem object counts as UI focus, even with the pointer elsewhere.
        if (EventSystem.current.currentSelectedGameObject != null) return true;
        return IsPointerOverUIObject();
    }

    private static bool IsPointerOverUIObject()
    {
        var eventData = new PointerEventData(EventSystem.current) {position = Input.mousePosition};
        EventSystem.current.RaycastAll(eventData, raycastResults);
        foreach (var raycastResult in raycastResults)
        {
            // Only hits carrying a RaycastBlocker with doesBlock set count. Other UI under the
            // pointer is ignored.
            if (raycastResult.gameObject.TryGetComponent(out RaycastBlocker raycastBlocker))
            {
                if (raycastBlocker.doesBlock) return true;
            }
        }
        return false;
    }
}
