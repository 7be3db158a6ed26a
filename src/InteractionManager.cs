/*
 * Sends left-mouse input to UIElement components found by a physics raycast from the main camera.
 * Each frame handles press, release, hover and move, then long press. The pressed element receives
 * move and long-press calls until release. It gets a click only if released over itself without
 * having moved. Elements that return true from down or long press become the static activeElement
 * until release.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class InteractionManager : MonoBehaviour
{
    private static readonly float LONG_PRESS_TIME = 0.35f;
    /// <summary>
    /// The squared distance (0.1 units) is compared with sqrMagnitude so no square root is needed.
    /// </summary>
    private static readonly float DRAG_SQR_BUFFER = 0.1f*0.1f;

    public static UIElement activeElement;

    public Texture2D cursorSprite;
    public Texture2D cursorPressedSprite;
    public Vector2 cursorHotspot;

    // Mouse-down objects
    private UIElement currentDragElement;

    // Hover objects
    private UIElement currentHoverElement;

    // Long mouse press stuff
    private bool awaitingLongPress;
    private float lastPressTime;
    private Vector2 lastMousePos;

    private Vector3 dragElementStartPosition;

    
    // Update is called once per frame
    private void Update()
    {
        HandleMouseDown();
        HandleMouseUp();
        
        HandleMouseMove();
        HandleLongPress();
    }

    void HandleMouseUp() {
        if (!Input.GetMouseButtonUp(0)) return;
        Cursor.SetCursor(cursorSprite, cursorHotspot, CursorMode.Auto);
        if (currentDragElement == null) return;
        currentDragElement.OnInteractionUp();
        // A click needs the release over the same element after it moved under 0.1 units; a move
        // of 0.05 clicks, 0.2 doesn't.
        if (currentDragElement == GetMouseoverElement())
        {
            if ((dragElementStartPosition - currentDragElement.transform.position).sqrMagnitude < DRAG_SQR_BUFFER)
            {
                currentDragElement.OnMouseClick();
            }
        }

        currentDragElement = null;
        activeElement = null;
    }

    private void HandleMouseDown()
    {
        if (!Input.GetMouseButtonDown(0)) return;
        Cursor.SetCursor(cursorPressedSprite, cursorHotspot, CursorMode.Auto);
        // If ui is clicked, this is considered a windows mouse down only so ignore.
        if (InputManager.IsMouseOverUI()) return;

        currentDragElement = GetMouseoverElement();
        if (currentDragElement == null) return;
        dragElementStartPosition = currentDragElement.transform.position;
        var isActiveElement = currentDragElement.OnInteractionDown();
        lastPressTime = Time.time;
        awaitingLongPress = true;
        lastMousePos = Input.mousePosition;

        if (isActiveElement)
        {
            activeElement = currentDragElement;
        }
        Debug.Log($"Mousedown Complete on: {currentDragElement}");
    }

    private void HandleMouseMove()
    {
        // Hover is reported only while the button is held; on release the previous element gets
        // OnHoverEnd.
        var hoverElement = Input.GetMouseButton(0) ? GetMouseoverElement() : null;
        if (currentHoverElement != null && currentHoverElement != hoverElement)
        {
            currentHoverElement.OnHoverEnd();
        }

        if (hoverElement != null) hoverElement.OnHover();
        currentHoverElement = hoverElement;

        if (currentDragElement == null) return;
        Vector2 currentMousePos = Input.mousePosition;
        // Any cursor movement, even one pixel, cancels the pending long press.
        if (currentMousePos == lastMousePos) return;
        awaitingLongPress = false;
        currentDragElement.OnInteractionMove();
        lastMousePos = currentMousePos;
    }

    private void HandleLongPress()
    {
        if (!awaitingLongPress) return;
        if (currentDragElement == null) return;
        // The long press fires once, after the press has been held still for more than 0.35 s.
        if (Time.time - lastPressTime <= LONG_PRESS_TIME) return;
        var isActiveElement = currentDragElement.OnInteractionLongPress();
        awaitingLongPress = false;
        if (isActiveElement)
        {
            activeElement = currentDragElement;
        }
    }

    private UIElement GetMouseoverElement()
    {
        var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        // Takes the nearest collider within 2000 units; the UIElement must sit on that collider's
        // own object.
        if (Physics.Raycast(ray, out var hit, 2000) && 
            hit.collider.gameObject.TryGetComponent(out UIElement mouseoverElement)) 
        {
            return mouseoverElement;
        }
        return null;
    }
}
