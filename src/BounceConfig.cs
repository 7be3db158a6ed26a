/*
 * Settings for scale bounces on value changes: debounce time, scale factors, base scale, direction
 * predicate.
 */
using System;
using UnityEngine;

public class BounceConfig<T>
{
    public float debounceTime = 0.05f;
    public Func<T, T, bool> doPositiveBounce;
    public float increaseScaleFactor = 1.2f;
    public float decreaseScaleFactor = 0.95f;
    public Vector3 baseScale = Vector3.one;
}
