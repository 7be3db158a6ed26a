using System;
using SimpleUnitySprings;
using UnityEngine;

/// <summary>
/// The joker card on a hand. It can be dragged onto another hand (OnDragStop names the hand it was
/// dropped on, or null) and clicked (OnClick). The container's own transform follows the pointer
/// while dragged, so InteractionManager counts a drag as no click, and springs back to its home
/// position when let go.
/// </summary>
public class JokerControllerHandContainer : UIElement
{
    /// <summary>
    /// True while the pointer is on a hand's joker, so a press there drags the joker and not the
    /// camera.
    /// </summary>
    public static bool isHovering => GetContainerUnderPointer() != null;

    public JokerController jokerController;
    /// <summary>
    /// The joker's visual root; its world position is where a swap animation starts.
    /// </summary>
    public Transform pivot;
    /// <summary>
    /// Shown while the joker's effect is active on the hand's current result.
    /// </summary>
    public GameObject activatedIndicator;

    public event Action OnClick;
    public event Action<CardHandController> OnDragStop;

    private Vector3Spring translateSpring;
    private Vector3 homeLocalPosition;
    private bool isInitialized;
    private bool isDragging;
    private Vector3 dragOffset;

    private void Awake()
    {
        MaybeInitialize();
    }

    private void MaybeInitialize()
    {
        if (isInitialized)
        {
            return;
        }

        isInitialized = true;
        homeLocalPosition = transform.localPosition;
        translateSpring = new Vector3Spring(homeLocalPosition, homeLocalPosition, SpringConfig.Create(400, 40));
    }

    public void Bind(JokerType jokerType, IDataStoreJokerStoredData jokerData, bool snapHome)
    {
        MaybeInitialize();
        jokerController.Bind(jokerType);
        if (snapHome)
        {
            translateSpring.Instant(homeLocalPosition);
            transform.localPosition = homeLocalPosition;
        }
    }

    public void SetActivated(bool isActivated)
    {
        activatedIndicator.SetActive(isActivated);
    }

    /// <summary>
    /// Jumps to the world position and springs from there to the home position.
    /// </summary>
    public void AnimateToHomeFromWorldPosition(Vector3 worldPosition)
    {
        MaybeInitialize();
        transform.position = worldPosition;
        translateSpring.Instant(transform.localPosition);
        translateSpring.To(homeLocalPosition);
    }

    public static string GetTooltipText(IJoker joker, IDataStoreJokerStoredData jokerData)
    {
        return joker.GetLocalizedName(jokerData) + "\n" + joker.GetLocalizedTooltipText(jokerData);
    }

    public override bool OnInteractionDown()
    {
        isDragging = true;
        dragOffset = transform.position - GetPointerOnDragPlane();
        return true;
    }

    public override void OnInteractionMove()
    {
        if (!isDragging)
        {
            return;
        }

        transform.position = GetPointerOnDragPlane() + dragOffset;
    }

    public override void OnInteractionUp()
    {
        if (!isDragging)
        {
            return;
        }

        isDragging = false;
        // The spring takes over from where the joker was let go. A swap rebinds the hands while
        // OnDragStop runs and may restart the spring from elsewhere.
        translateSpring.Instant(transform.localPosition);
        translateSpring.To(homeLocalPosition);
        OnDragStop?.Invoke(GetHandUnderPointer());
    }

    public override void OnMouseClick()
    {
        OnClick?.Invoke();
    }

    private void Update()
    {
        if (isDragging)
        {
            return;
        }

        translateSpring.Tick(Time.unscaledDeltaTime);
        transform.localPosition = translateSpring.Get();
    }

    private void OnDisable()
    {
        isDragging = false;
    }

    /// <summary>
    /// The pointer's point on the plane facing the camera through the joker's home depth.
    /// </summary>
    private Vector3 GetPointerOnDragPlane()
    {
        var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        var plane = new Plane(Vector3.forward, transform.position);
        plane.Raycast(ray, out var enter);
        return ray.GetPoint(enter);
    }

    /// <summary>
    /// The hand behind the pointer, looked up past this joker's own collider, which the pointer
    /// holds while dragging.
    /// </summary>
    private CardHandController GetHandUnderPointer()
    {
        var ownCollider = GetComponent<Collider>();
        ownCollider.enabled = false;
        var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        var didHit = Physics.Raycast(ray, out var hit, 2000);
        ownCollider.enabled = true;
        return didHit ? hit.collider.GetComponentInParent<CardHandController>() : null;
    }

    private static JokerControllerHandContainer GetContainerUnderPointer()
    {
        var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        // The same nearest-hit test InteractionManager uses to find the element under the pointer.
        if (Physics.Raycast(ray, out var hit, 2000) &&
            hit.collider.gameObject.TryGetComponent(out JokerControllerHandContainer container))
        {
            return container;
        }

        return null;
    }
}
