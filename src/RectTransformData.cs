/*
 * Holds five Vector2 layout values, a rotation and a scale as public fields, with no logic of its
 * own.
 */
using UnityEngine;

public class RectTransformData {
    public Vector2 anchorMin;
    public Vector2 anchorMax;
    public Vector2 anchoredPosition;
    public Vector2 sizeDelta;
    public Vector2 pivot;
    public Quaternion rotation;
    public Vector3 localScale;
}
