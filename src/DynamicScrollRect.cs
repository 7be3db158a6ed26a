/*
 * Shows a list of data items in a vertical scroll view and keeps cells only near the visible
 * window, drawing them from an object pool and rebinding them on each scroll. SetData sums item
 * heights into contentHeight. Every movement (wheel, content drag, scrollbar drag, inertia in
 * Update) goes through ScrollTo, which clamps the offset, lays out cells, sizes and moves the bar,
 * then raises OnScrollHeightChanged. OnBeginDrag captures the pointer start and starting offset
 * that OnDrag measures from, and Update compares against previousScrollHeight to get a fling
 * velocity.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DynamicScrollRect<T, TPrefab> : MonoBehaviour, IScrollHandler, IInitializePotentialDragHandler, IBeginDragHandler, IEndDragHandler, IDragHandler where TPrefab : DynamicScrollCell<T> {
    public delegate void ScrollHandler(float scrollHeight, float totalHeight);
	
	/// <summary>
	/// Speed in scroll units lost per second by the fling after a content drag ends.
	/// </summary>
	public float inertiaDeceleration = 2000f;
    public TPrefab prefab;
    public RectTransform container;
    public RectTransform scrollbar;
    
	private TPrefab prefabForHeightCalculations;
	private readonly Dictionary<T, float> HEIGHT_CACHE = new();
	/// <summary>
	/// Read once from the container rect in Awake, so later resizing of the container is not picked
	/// up.
	/// </summary>
	private float containerHeight = 160f;
	private float contentHeight;
    private float scrollHeight;
    private bool draggingScrollbar;
    private bool draggingMainArea;
    private float previousScrollHeight;
    private float dragScrollbarStartPos;
    private float dragScrollbarStartScrollHeight;
    private float scrollVelocity;

    private ObjectPool<TPrefab> prefabPool;
    private readonly List<T> data = new();

    private Canvas canvas;

    public event ScrollHandler OnScrollHeightChanged;

    void Awake() {
        containerHeight = container.rect.height;
		prefabForHeightCalculations = Instantiate(prefab, container.transform);
        prefabForHeightCalculations.gameObject.SetActive(false);
        prefabPool = new ObjectPool<TPrefab>(() => Instantiate(prefab, container));
        canvas = GetComponentInParent<Canvas>();
    }
    
    /// <summary>
    /// The list is copied, so later edits to the caller's list don't show until SetData runs again.
    /// Example with three items at 370 and zero spacing: contentHeight = 1110. Reapplying the
    /// current offset re-clamps it to the new content and rebuilds the cells.
    /// </summary>
    public void SetData(List<T> data) {
        this.data.Clear();
        this.data.AddRange(data);
        contentHeight = 0;
        foreach (var datum in data) {
            contentHeight += GetHeight(datum);
        }
        contentHeight += this.GetCellSpacing() * (data.Count - 1);
        ScrollTo(scrollHeight);
    }

    public void OnScroll(PointerEventData eventData) {
        // Each wheel step moves 48 units; a positive scrollDelta.y (wheel up) lowers the offset
        // toward the top.
        ScrollBy(-eventData.scrollDelta.y * 48);
    }

    public void ScrollBy(float delta) {
        ScrollTo(scrollHeight + delta);
    }

    public void ScrollTo(float scrollHeight) {
        this.scrollHeight = Mathf.Clamp(scrollHeight, 0, this.GetMaxScrollHeight());
        this.MakeForScrollHeight(this.scrollHeight);
        this.OnScrollHeightChanged?.Invoke(this.scrollHeight, this.contentHeight);
    }

    public void ScrollToBottom() {
        this.ScrollTo(this.GetMaxScrollHeight());
    }

    public bool IsScrolledToBottom() {
        // Exact equality works because ScrollTo clamps straight to this same maximum.
        return this.scrollHeight == this.GetMaxScrollHeight();
    }

    /// <summary>
    /// A left-button press halts any fling in progress, even before a drag is confirmed.
    /// </summary>
    public virtual void OnInitializePotentialDrag(PointerEventData eventData) {
        if (eventData.button != PointerEventData.InputButton.Left) {
            return;
        }

        this.scrollVelocity = 0f;
    }

    public void OnBeginDrag(PointerEventData eventData) {
        // Where the drag starts fixes its mode for the whole gesture; both modes measure from the
        // starting pointer y and offset, not from the previous frame.
        bool isOnScrollbar = this.IsOnScrollbar(eventData.position);
        this.draggingScrollbar = isOnScrollbar;
        this.draggingMainArea = !isOnScrollbar;
        this.dragScrollbarStartPos = eventData.position.y;
        this.dragScrollbarStartScrollHeight = this.scrollHeight;
        this.scrollVelocity = 0f;
    }
    
    public void OnDrag(PointerEventData eventData) {
        if (!draggingScrollbar && !draggingMainArea) {
            return;
        }

        if (this.draggingScrollbar) {
            float scrollbarHeight = GetScrollbarHeight();
            // A bar filling the whole view means nothing can scroll, and the track length below
            // would be zero.
            if (scrollbarHeight >= containerHeight) {
                return;
            }

            var yDiff = UIRectHelper.NormalizeForCanvasHeight(this.transform, this.dragScrollbarStartPos - eventData.position.y);
            float scrollableArea = this.containerHeight - scrollbarHeight;

            // Maps bar travel to content travel. Example: view 400, content 1110, bar 144, so
            // track 256 and max 710; dragging the bar down 128 adds 128 / 256 * 710 = 355.
            float dragScrollHeightDelta = yDiff / scrollableArea * this.GetMaxScrollHeight();
            float newScrollHeight = this.dragScrollbarStartScrollHeight + dragScrollHeightDelta;
            this.ScrollTo(newScrollHeight);

            EventSystem.current.SetSelectedGameObject(this.scrollbar.gameObject);
        } else if (this.draggingMainArea) {
            // Content drags run the other way: moving the pointer up makes yDiff negative and
            // raises the offset, so the content follows the pointer. Pixels become canvas units
            // via canvas height over screen height.
            var yDiff = this.dragScrollbarStartPos - eventData.position.y;
            var normalizedYDiff = (yDiff / Screen.height) * ((canvas.transform as RectTransform).sizeDelta.y);
            var newScrollHeight = this.dragScrollbarStartScrollHeight - normalizedYDiff;
            this.ScrollTo(newScrollHeight);

            EventSystem.current.SetSelectedGameObject(this.gameObject);
        }
    }

    public void OnEndDrag(PointerEventData eventData) {
        if (!this.draggingScrollbar && !this.draggingMainArea) {
            return;
        }

        this.draggingScrollbar = false;
        this.draggingMainArea = false;
        EventSystem.current.SetSelectedGameObject(null);
    }

    void Update() {
        // While the content is held, velocity is estimated from the last frame's movement and
        // smoothed, so a release carries the recent speed rather than one frame's jump.
        if (this.draggingMainArea) {
            float deltaTime = Time.unscaledDeltaTime;
            float calculatedVelocity = (this.scrollHeight - this.previousScrollHeight) / deltaTime;
            this.scrollVelocity = Mathf.Lerp(this.scrollVelocity, calculatedVelocity, deltaTime * 10f);
        }

        // After release the fling moves the offset each frame and slows linearly until the speed
        // is 0.1 or less; ScrollTo's clamp holds the offset at either end meanwhile.
        if (!this.draggingScrollbar && !this.draggingMainArea && Mathf.Abs(this.scrollVelocity) > 0.1f) {
            this.ScrollBy(this.scrollVelocity * Time.deltaTime);
            
            this.scrollVelocity = Mathf.MoveTowards(this.scrollVelocity, 0f, this.inertiaDeceleration * Time.deltaTime);
        }

        // Must run every frame after any movement, so the next estimate covers exactly one frame.
        this.previousScrollHeight = this.scrollHeight;
    }
    
    private bool IsOnScrollbar(Vector2 point) {
        return UIRectHelper.GetRect(this.scrollbar).Contains(point);
    }

    private float GetMaxScrollHeight() {
        return Mathf.Max(0, this.contentHeight - this.containerHeight);
    }

	/// <summary>
	/// Every item is measured as 370 units, so content height and layout depend only on item count
	/// and spacing.
	/// </summary>
	private float GetHeight(T item) {
		return 370f;
	}

    protected virtual float GetOffscreenBuffer() {
        return 0;
    }

    protected virtual float GetCellSpacing() {
        return 0;
    }
    
    /// <summary>
    /// Walks the data from the top with accumulatedHeight marking each item's bottom edge. An item
    /// gets a cell once its bottom reaches the viewport top minus the buffer; the loop stops after
    /// the first item whose bottom passes the viewport bottom plus the buffer. Example, offset 500,
    /// items 370, no spacing: item 0 ends at 370 and is skipped; item 1 ends at 740, placed at y =
    /// 370 - 740 + 500 = 130.
    /// </summary>
    private void MakeForScrollHeight(float scrollheight) {
        this.prefabPool.ResetPool();
        float accumulatedHeight = 0f;
        foreach (var itm in data) {
            var thisItemHeight = GetHeight(itm);
            accumulatedHeight += thisItemHeight;
            if (accumulatedHeight >= scrollheight - this.GetOffscreenBuffer()) {
                var instantiatedItem = this.prefabPool.GetObject();
                
                if (!instantiatedItem.gameObject.activeInHierarchy) {
                    instantiatedItem.gameObject.SetActive(true);
                }
                
                instantiatedItem.Bind(itm);
                var rectTransform = instantiatedItem.transform as RectTransform;
                rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, thisItemHeight);
                var yPos = thisItemHeight - accumulatedHeight + scrollheight;
                rectTransform.anchoredPosition = new Vector2(0, yPos);
            }

            if (accumulatedHeight > scrollheight + this.containerHeight + this.GetOffscreenBuffer()) {
                break;
            }

            accumulatedHeight += this.GetCellSpacing();
        }

        // Pool objects not handed out in this pass are hidden, so cells that scrolled away
        // disappear.
        this.prefabPool.RunOnPoolRemainder(a => a.gameObject.SetActive(false));
        this.UpdateScrollForScrollHeight(scrollheight);
    }

    private float GetScrollbarHeight() {
        // Bar length is the visible fraction of the content, at least a tenth of the view.
        // Example: 400 / 1110 is about 0.36, giving about 144. With no content the ratio is
        // infinite and clamps to 1.
        return Mathf.Clamp(this.containerHeight / this.contentHeight, 0.1f, 1f) * this.containerHeight;
    }

    private void UpdateScrollForScrollHeight(float scrollHeight) {
        float scrollbarHeight = this.GetScrollbarHeight();
        this.scrollbar.sizeDelta = new Vector2(this.scrollbar.sizeDelta.x, scrollbarHeight);
        float maxScrollHeight = this.GetMaxScrollHeight();
        // The bar moves down its remaining track in proportion to the offset. Example: offset 710
        // of 710, bar 144 in a 400 view, y = -256. A zero maximum keeps the bar at 0 instead of
        // dividing by zero.
        var yVal = -(maxScrollHeight == 0 ? 0 : scrollHeight / maxScrollHeight) * (this.containerHeight - scrollbarHeight);
        this.scrollbar.anchoredPosition = new Vector2(this.scrollbar.anchoredPosition.x, yVal);
    }
}
