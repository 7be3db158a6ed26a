/*
 * Static helpers that convert between screen pixels, world positions and canvas units, find a UI
 * element's screen rectangle, and copy or compare RectTransform layout fields against another
 * transform or a RectTransformData. Canvas scaling divides by the Screen size and multiplies by
 * the size of the nearest parent Canvas's RectTransform.
 */
using UnityEngine;

public class UIRectHelper {
    /// <summary>
    /// Normalizes a position by the Canvas scale
    /// </summary>
    public static Vector3 NormalizeForCanvas(Transform transform, Vector3 vector) {
        // Example: on a 1920 by 1080 screen with a canvas sized 1280 by 720, x 960 becomes 960 /
        // 1920 * 1280 = 640; z passes through unchanged.
        var canvas = transform.GetComponentInParent<Canvas>();
        var width = (canvas.transform as RectTransform).sizeDelta.x;
        var height = (canvas.transform as RectTransform).sizeDelta.y;
        return new Vector3(vector.x / Screen.width * width, vector.y / Screen.height * height, vector.z);
    }

    /// <summary>
    /// Normalizes a rect bounds by the Canvas scale
    /// </summary>
    public static Rect NormalizeForCanvas(Transform transform, Rect rect) {
        var canvas = transform.GetComponentInParent<Canvas>();
        var width = (canvas.transform as RectTransform).sizeDelta.x;
        var height = (canvas.transform as RectTransform).sizeDelta.y;
        // Position and size scale alike, so the result is the same rectangle measured in canvas
        // units.
        return new Rect(rect.x / Screen.width * width, rect.y / Screen.height * height, rect.width / Screen.width * width, rect.height / Screen.height * height);
    }

    public static float NormalizeForCanvasHeight(Transform transform, float val) {
        var canvas = transform.GetComponentInParent<Canvas>();
        var height = (canvas.transform as RectTransform).sizeDelta.y;
        // The scroll view uses this to turn vertical drag distances into canvas units.
        return val / Screen.height * height;
    }

    public static Rect NormalizedWorldToScreenRect(Transform transform, Camera camera, Rect rect) {
        // Only the min and max corners are projected, with z 0, giving an axis-aligned rectangle.
        var min = camera.WorldToScreenPoint(rect.min);
        var max = camera.WorldToScreenPoint(rect.max);
        return NormalizeForCanvas(transform, new Rect(min.x, min.y, max.x - min.x, max.y - min.y));
    }
    
    public static Rect NormalizedWorldToScreenRect(Transform transform, Rect rect) {
        // Overloads without a camera use Camera.main.
        return NormalizedWorldToScreenRect(transform, Camera.main, rect);
    }
    
    public static Vector3 NormalizedWorldToScreenPoint(Transform transform, Camera camera, Vector3 worldPoint) {
        return NormalizeForCanvas(transform, camera.WorldToScreenPoint(worldPoint));
    }
    
    public static Vector3 NormalizedWorldToScreenPoint(Transform transform, Vector3 worldPoint) {
        return NormalizedWorldToScreenPoint(transform, Camera.main, worldPoint);
    }

    public static Rect GetRect(Transform transform, bool normalize = false) {
        // https://answers.unity.com/questions/1013547/screen-position-of-ui-element.html
        var canvas = transform.GetComponentInParent<Canvas>();
        var rectTransform = transform as RectTransform;
        var corners = new Vector3[4];
        // World corners come bottom-left, top-left, top-right, bottom-right. For a screen-space
        // camera canvas they go through its camera and are truncated to whole pixels, optionally
        // in canvas units; otherwise they are used as they are, which for an overlay canvas are
        // screen pixels.
        rectTransform.GetWorldCorners(corners);

        if (canvas.renderMode == RenderMode.ScreenSpaceCamera) {
            for (int i = 0; i < 4; i++) {
                if (normalize) {
                    corners[i] = NormalizedWorldToScreenPoint(transform, canvas.worldCamera, corners[i]);
                } else {
                    corners[i] = canvas.worldCamera.WorldToScreenPoint(corners[i]);    
                }
                corners[i].x = (int) corners[i].x;
                corners[i].y = (int) corners[i].y;
            }
        }

        // Anchored at the bottom-left corner; width is top-right minus top-left x, height is
        // top-left minus bottom-left y.
        return new Rect(corners[0].x, corners[0].y, corners[2].x - corners[1].x, corners[1].y - corners[0].y);
    }

    public static void CopyRectTransform(Transform from, Transform to) {
        // Both transforms must be RectTransforms. Rotation is copied in world space, scale in
        // local space.
        var fromRectTransform = from as RectTransform;
        (to as RectTransform).anchorMin = fromRectTransform.anchorMin;
        (to as RectTransform).anchorMax = fromRectTransform.anchorMax;
        (to as RectTransform).anchoredPosition = fromRectTransform.anchoredPosition;
        (to as RectTransform).sizeDelta = fromRectTransform.sizeDelta;
        (to as RectTransform).pivot = fromRectTransform.pivot;
        to.rotation = from.rotation;
        to.localScale = from.localScale;
    }
    
    public static void CopyRectTransform(RectTransformData from, Transform to) {
        (to as RectTransform).anchorMin = from.anchorMin;
        (to as RectTransform).anchorMax = from.anchorMax;
        (to as RectTransform).anchoredPosition = from.anchoredPosition;
        (to as RectTransform).sizeDelta = from.sizeDelta;
        (to as RectTransform).pivot = from.pivot;
        to.rotation = from.rotation;
        to.localScale = from.localScale;
    }
    
    public static void CopyRectTransform(Transform from, RectTransformData to) {
        var fromRectTransform = from as RectTransform;
        to.anchorMin = fromRectTransform.anchorMin;
        to.anchorMax = fromRectTransform.anchorMax;
        to.anchoredPosition = fromRectTransform.anchoredPosition;
        to.sizeDelta = fromRectTransform.sizeDelta;
        to.pivot = fromRectTransform.pivot;
        to.rotation = from.rotation;
        to.localScale = from.localScale;
    }
    
    public static bool IsEqual(RectTransformData a, Transform b) {
        // With float.Epsilon as the range, only exactly matching values pass.
        return IsEqualWithin(a, b, float.Epsilon);
    }

    public static bool IsEqualWithin(RectTransformData a, Transform b, float range) {
        var bRect = b as RectTransform;
        // Every field must fall within range, measured as the length of the difference vector;
        // rotations are compared by their Euler angles.
        if ((bRect.anchorMin - a.anchorMin).magnitude < range &&
            (bRect.anchorMax - a.anchorMax).magnitude < range &&
            (bRect.anchoredPosition - a.anchoredPosition).magnitude < range &&
            (bRect.sizeDelta - a.sizeDelta).magnitude < range &&
            (bRect.pivot - a.pivot).magnitude < range &&
            (bRect.rotation.eulerAngles - a.rotation.eulerAngles).magnitude < range &&
            (bRect.localScale - a.localScale).magnitude < range) {
            return true;
        }

        return false;
    }
}
