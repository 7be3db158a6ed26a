/*
 * Holds a hands controller, environment transform and scale ratio set in the inspector; defines no
 * behavior.
 */
using UnityEngine;

public class EnvironmentScroller : MonoBehaviour
{
    public HandsController handsController;
    public Transform environmentTransform;

    private void Start()
    {
        
    }

    public float scaleRatio = 0.01f;
}
