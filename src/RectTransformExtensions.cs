/*
 * Unity helpers for casting a Transform and measuring a RectTransform's rectangle in world or
 * screen space.
 */
using System.Linq;
using UnityEngine;
public static class RectTransformExtensions {
  /// <summary>
  /// Throws InvalidCastException when the transform is not a T.
  /// </summary>
  public static T As<T>(this Transform transform) where T : Transform {
    return (T)transform;
  }
  public static Rect GetWorldRect(this RectTransform rectTransform) {
    var corners = new Vector3[4];
    rectTransform.GetWorldCorners(corners);
    // Corners come bottom-left, top-left, top-right, bottom-right, so 0 and 2 span the rect;
    // rotation is ignored.
    return new Rect(corners[0], corners[2] - corners[0]);
  }
  public static Rect GetScreenRect(this RectTransform rectTransform, Camera camera) {
    var corners = new Vector3[4];
    rectTransform.GetWorldCorners(corners);
    for (int i = 0; i < corners.Length; i++) corners[i] = camera.WorldToScreenPoint(corners[i]);
    float minX = corners.Select(x => x.x).Min();
    float minY = corners.Select(x => x.y).Min();
    float maxX = corners.Select(x => x.x).Max();
    float maxY = corners.Select(x => x.y).Max();
    return new Rect(minX, minY, maxX - minX, maxY - minY);
  }
}
