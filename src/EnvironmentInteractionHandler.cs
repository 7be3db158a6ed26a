using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Routes mouse hover, press and release on scene objects to their Interactable component, once per
/// frame.
/// </summary>
public class EnvironmentInteractionHandler : MonoBehaviour
{
    /// <summary>
    /// Squared distance, so the camera may move about 0.032 units (the square root of 0.001)
    /// between press and release and still count as a click.
    /// </summary>
    private static readonly float MAX_CAM_DIST_SQR = 0.001f;
    public GameObject tapVfx;

    private Interactable currentHoveredInteractable;
    private Interactable currentMouseDownInteractable;
    private Vector3 camPosOnMouseDown;

    void Update()
    {
        (Interactable interactable, Vector3 hitPoint) = GetInteractableOnMouse();
        
        // Mouse Hover Handling
        HandleMouseMove(interactable);
        // Down runs before Up so a press and release in the same frame still produce a click.
        HandleMouseDown(interactable, hitPoint);
        HandleMouseUp(interactable, hitPoint);
    }

    private void HandleMouseMove(Interactable interactable)
    {
        // We don't need to un-hover if we already weren't hovering on a non-ui item
        if (currentHoveredInteractable == null && InputManager.IsMouseOverUI())
        {
            // Leaves hover state alone while over UI with nothing hovered, so nothing starts
            // hovering through the UI.
            return;
        }

        // If we were already hovering over something, remove hover state
        if (currentHoveredInteractable != null && interactable != currentHoveredInteractable)
        {
            currentHoveredInteractable.OnHoverExit();
            currentHoveredInteractable = null;
        }

        if (interactable != null && interactable != currentHoveredInteractable && !InputManager.IsMouseOverUI())
        {
            interactable.OnHoverEnter();
            currentHoveredInteractable = interactable;
        }
    }

    private void HandleMouseUp(Interactable interactable, Vector3 hitPoint)
    {
        // Invoke mouse up
        if (Input.GetMouseButtonUp(0))
        {
            // Kept before clearing so the release can be matched against the pressed object.
            Interactable currInteractable = currentMouseDownInteractable;
            
            // Always invoke
            if (currInteractable != null)
            {
                // The pressed object always gets its Up, even if the pointer has left it or is
                // over UI.
                currInteractable.OnInteractionUp();
                currentMouseDownInteractable = null;
            }
            
            // We can only interact if the mouse has not moved from when we pressed down
            // This stops annoying false-positive clicks when intending to use the jester handle
            // We also can't interact at all if we are over UI
            if (interactable == null || InputManager.IsMouseOverUI())
            {
                return;
            }
            
            // Press and release must land on the same object.
            if (interactable == currInteractable && (Camera.main.transform.position - camPosOnMouseDown).sqrMagnitude <= MAX_CAM_DIST_SQR)
            {
                interactable.OnInteract(hitPoint);
            }
        }
    }

    private void HandleMouseDown(Interactable interactable, Vector3 hitPoint)
    {
        if (interactable == null || !Input.GetMouseButtonDown(0) || InputManager.IsMouseOverUI())
        {
            return;
        }
        
        interactable.OnInteractionDown(hitPoint);
        currentMouseDownInteractable = interactable;
        camPosOnMouseDown = Camera.main.transform.position;
    }

    private (Interactable, Vector3) GetInteractableOnMouse()
    {
        // Cast a ray from the camera through the mouse position
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        
        // Only the first hit within 2000 units counts, so a non-interactable collider in front
        // blocks the object behind it.
        bool hitSuccess = Physics.Raycast(ray, out RaycastHit hit, 2000f, GetMouseRaycastLayerMask());
        
        // Check if it hit something
        if (hitSuccess)
        {
            // Check if the hit object has an Interactable component
            if (hit.collider.TryGetComponent(out Interactable interactable))
            {
                return (interactable, hit.point);
            }
        }

        // The zero point is only returned alongside a null interactable, and every handler returns
        // before using it then.
        return (null, Vector3.zero);
    }
    
    /// <summary>
    /// Jester and coin colliders are excluded so they never block clicks on objects behind them.
    /// </summary>
    private static LayerMask GetMouseRaycastLayerMask()
    {
        List<int> layersToIgnore = new List<int>
        {
            LayerMask.NameToLayer("Jester Collider"),
            LayerMask.NameToLayer("Coin Collider"),
        };

        return GetMaskIgnoreLayers(layersToIgnore);
    }

    private static LayerMask GetLayerMask(List<int> layers)
    {
        int mask = 0;
        foreach (var layer in layers)
        {
            // For example, layers 8 and 9 give 0x300.
            mask |= 1 << layer;
        }
        
        return mask;
    }

    private static LayerMask GetMaskIgnoreLayers(List<int> layers)
    {
        // Inverted, so every layer except the listed ones is hit.
        return ~GetLayerMask(layers);
    }
}
