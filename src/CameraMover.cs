/*
 * Pans a pivot transform on its XY plane and zooms a child camera along its local Z, where zoom
 * values are negative distances. Every pan, zoom or inertia step goes through
 * ClampViewportToBounds. It works out the rectangle the camera sees on the pivot's plane from the
 * field of view and aspect, then shrinks the zoom or shifts the pivot so that rectangle stays
 * inside worldBounds. Update does nothing while the camera is locked to an anchor, or before the
 * ZoomAndDrag upgrade is bought.
 */
using UnityEngine;

public class CameraMover : MonoBehaviour
{
    [Header("Zoom (Camera local Z)")]
    [SerializeField] private float zoomSpeed = 2f;

    /// <summary>
    /// Mathf.Min against this keeps the camera at least 8 units from the pivot; a requested -3
    /// becomes -8.
    /// </summary>
    [SerializeField]
    private float maxZoomZ = -8f;
    
    
    [Header("World Bounds (XY on plane z==pivot.z)")]
    [Tooltip("World-space rectangle the camera may see (on the plane z == pivot.z).")]
    [SerializeField] private Rect worldBounds = new Rect(-50, -50, 100, 100);

    private float planeZ => transform.position.z;


    /// <summary>
    /// Speed, in units per second, lost each second by the glide after release.
    /// </summary>
    [SerializeField] private float inertiaDeceleration = 2000f;

    [Header("References")]
    [SerializeField] private Camera cam;
    /// <summary>
    /// Smoothed pan velocity in world units per second, measured while dragging and replayed as a
    /// glide after release.
    /// </summary>
    private Vector2 scrollVelocity = Vector2.zero;

    private bool isDragging;
    /// <summary>
    /// Plane point under the cursor after the last drag step; each frame the pivot moves by the
    /// difference.
    /// </summary>
    private Vector3 dragStartWorldOnPlane;
    private Vector3 previousPos;

    private bool isLocked;
    private Vector3 camPosBefore;
    private Quaternion camRotBefore;
    
    private void Start()
    {
        // Ensure starting state respects both pos and zoom bounds
        ClampViewportToBounds(transform.position, cam.transform.localPosition.z);
    }
    private void OnEnable()
    {
        // The rectangle math takes the view to be centered on the pivot's XY, so the camera keeps
        // the pivot's rotation.
        cam.transform.localRotation = Quaternion.identity;
    }

    public void SetZoomLevel(float zoomLevel)
    {
        if (isLocked) return;
        var clampedDesiredZoom = Mathf.Min(maxZoomZ, zoomLevel);
        ClampViewportToBounds(transform.position, clampedDesiredZoom);
    }
    public void SetPositionAndZoomLevel(Vector3 pos, float zoomLevel)
    {
        if (isLocked) return;
        var clampedDesiredZoom = Mathf.Min(maxZoomZ, zoomLevel);
        ClampViewportToBounds(pos, clampedDesiredZoom);
    }
    
    public float GetZoomLevel()
    {
        return cam.transform.localPosition.z;
    }
    public void SetLockedToTransform(Transform anchor)
    {
        // A second lock is ignored so the pose saved by the first lock is not overwritten.
        if (isLocked) return;
        isLocked = true;
        camPosBefore = cam.transform.position;
        camRotBefore = cam.transform.rotation;
        cam.transform.SetPositionAndRotation(anchor.position, anchor.rotation);
    }
    public void Unlock()
    {
        isLocked = false;
        // A drag whose button was released while locked ends here.
        isDragging = isDragging && Input.GetMouseButton(0);
        cam.transform.SetPositionAndRotation(camPosBefore, camRotBefore);
    }

    void Update()
    {
        if (isLocked) return;
        if (GlobalDataStore.ds.globalUpgrades.GetUpgradeLevel(UpgradeKey.ZoomAndDrag) < 1) return;
        // Inertia runs before panning, so it compares against the previousPos stored last frame
        // and measures that frame's drag movement.
        HandleInertia();
        HandlePan();
        HandleZoom();
    }

    void HandleInertia()
    {
        // Track velocity while dragging (smoothed)
        if (isDragging)
        {
            var deltaTime = Time.unscaledDeltaTime;
            // Example: the pivot moved 0.5 units in 0.01 s, giving 50 units/s, blended in with
            // weight 0.1.
            var rawVel = (transform.position - previousPos) / deltaTime;
            scrollVelocity = Vector3.Lerp(scrollVelocity, rawVel, deltaTime * 10f); // smooth a bit   
        }

        // Inertia after release (still XY only)
        if (!isDragging && !Mathf.Approximately(scrollVelocity.sqrMagnitude, 0f))
        {
            ClampViewportToBounds(transform.position + (Vector3)scrollVelocity * Time.unscaledDeltaTime, cam.transform.localPosition.z);

            // velocity decay
            scrollVelocity = Vector3.MoveTowards(scrollVelocity, Vector2.zero, inertiaDeceleration * Time.unscaledDeltaTime);
        }

        previousPos = transform.position;
    }
    void HandlePan()
    {
        // A press and release in the same frame sets and then clears dragging, so no drag step
        // runs.
        HandleMouseDown();
        HandleMouseUp();
        HandleDrag();
    }
    void HandleDrag()
    {
        if (!isDragging) return;
        var mouseNow = CursorToWorldOnPlaneZ();
        // Moving the pivot by the gap between the grabbed point and the cursor's current hit keeps
        // the grabbed point under the cursor.
        var drag = dragStartWorldOnPlane - mouseNow;
        ClampViewportToBounds(transform.position + drag, cam.transform.localPosition.z);
        // The point is projected again after the move, so next frame's delta is measured against
        // the new view.
        dragStartWorldOnPlane = CursorToWorldOnPlaneZ();
    }

    void HandleMouseDown()
    {
        if (!Input.GetMouseButtonDown(0) || JokerControllerHandContainer.isHovering || InputManager.IsMouseOverUI()) return;
        isDragging = true;
        dragStartWorldOnPlane = CursorToWorldOnPlaneZ();
        // A new grab cancels any glide that is still running.
        scrollVelocity = Vector2.zero;
    }

    void HandleMouseUp()
    {
        if (!Input.GetMouseButtonUp(0)) return;
        isDragging = false;
    }
    void HandleZoom()
    {
        if (InputManager.IsMouseOverUI()) return;
        var scroll = Input.mouseScrollDelta.y;
        if (Mathf.Approximately(scroll, 0f)) return;
        
        // Adjust zoom (local Z) then clamp to bounds
        SetZoomLevel(cam.transform.localPosition.z + (scroll * zoomSpeed));
    }
    
    void ClampViewportToBounds(Vector3 desiredPos, float desiredZoom)
    {
        var (clampedPos, clampedZoom) = GetUpdatedPosAndZoomForBounds(desiredPos, desiredZoom);
        // Apply
        transform.position = clampedPos;
        cam.transform.localPosition = new Vector3(0, 0, clampedZoom);
    }

    (Vector3, float) GetUpdatedPosAndZoomForBounds(Vector3 desiredPos, float desiredZoom)
    {
        var rect = GetRectOnPlane(desiredPos, desiredZoom, cam);
        // The view is wider than the bounds, so the zoom is refit to match the width and X is
        // centered. With fov 60, aspect 2 and zoom -100, the width is 231; it scales by 100/231 to
        // a height of 50, giving zoom -43.3.
        if (rect.width >= worldBounds.width)
        {
            var scaleFactor = worldBounds.width / rect.width;
            // get new rect, scaled and centered on old rec
            var newWidth = rect.width * scaleFactor;
            var newHeight = rect.height * scaleFactor;
            var newX = rect.center.x - newWidth / 2f;
            var newY = rect.center.y - newWidth / 2f;
            var newRect = new Rect(newX, newY , newWidth, newHeight);
            // The distance comes from the height alone; the width follows from the aspect.
            desiredZoom = -GetDistanceForViewportRect(newRect, cam.fieldOfView);
            desiredPos.x = worldBounds.center.x;
            rect = GetRectOnPlane(desiredPos, desiredZoom, cam);
        }
        // This runs after the width fit, so the final zoom suits both axes.
        if (rect.height >= worldBounds.height)
        {
            var scaleFactor = worldBounds.height / rect.height;
            var newWidth = rect.width * scaleFactor;
            var newHeight = rect.height * scaleFactor;
            var newX = rect.center.x - newWidth / 2f;
            var newY = rect.center.y - newWidth / 2f;
            var newRect = new Rect(newX, newY , newWidth, newHeight);
            desiredZoom = -GetDistanceForViewportRect(newRect, cam.fieldOfView);
            desiredPos.y = worldBounds.center.y;
            rect = GetRectOnPlane(desiredPos, desiredZoom, cam);
        }
        // Example: xMax 60 against a bound of 50 moves the pivot 10 units left.
        if (rect.xMax > worldBounds.xMax)
        { // need to move left to stay in bounds
            desiredPos.x -= (rect.xMax - worldBounds.xMax);
        }
        if (rect.xMin < worldBounds.xMin)
        { // need to move right to stay in bounds
            desiredPos.x += (worldBounds.xMin - rect.xMin);
        }
        if (rect.yMax > worldBounds.yMax)
        { // need to move down to stay in bounds
            desiredPos.y -= (rect.yMax - worldBounds.yMax);
        }
        if (rect.yMin < worldBounds.yMin)
        { // need to move up to stay in bounds
            desiredPos.y += (worldBounds.yMin - rect.yMin);
        }
        return (desiredPos, desiredZoom);
    }
    
    // Project current mouse position onto the movement plane (XY plane at z==pivot.z)
    Vector3 CursorToWorldOnPlaneZ()
    {
        Ray ray = cam.ScreenPointToRay(Input.mousePosition);
        Plane plane = new Plane(Vector3.forward, new Vector3(0f, 0f, planeZ)); // plane with normal +Z
        // Raycast fails when the ray is parallel to the plane or points away from it.
        if (plane.Raycast(ray, out float enter))
        {
            return ray.GetPoint(enter);
        }
        return transform.position; // fallback (shouldn't happen)
    }
    
    Rect GetRectOnPlane(Camera camera)
    {
        return GetRectOnPlane(camera.transform.position, camera.transform.localPosition.z, camera);
    }
    Rect GetRectOnPlane(Vector2 position, float distance, Camera camera)
    {
        return GetRectOnPlane(position, distance, camera.fieldOfView, camera.aspect);
    }
    Rect GetRectOnPlane(Vector2 position, float distance, float fovDeg, float aspect)
    {
        // At distance 10 with fov 60, the half height is 10 × tan 30° ≈ 5.77.
        var halfHeight = Mathf.Abs(distance) * Mathf.Tan(fovDeg * Mathf.Deg2Rad * 0.5f);
        var halfWidth = aspect * halfHeight;
        return new Rect(-halfWidth + position.x, -halfHeight + position.y, halfWidth * 2, halfHeight * 2);
    }
    float GetDistanceForViewportRect(Rect rect, float fovDeg)
    {
        // Inverse of the half-height formula above, giving a positive distance.
        float distance = (rect.height / 2f) / Mathf.Tan(fovDeg * Mathf.Deg2Rad * 0.5f);
        return distance;
    }
}
