/*
 * Each click switches the camera between being locked to the anchor transform and being unlocked,
 * based on the helper's own flag.
 */
using UnityEngine;

public class ObjectCameraAnchorHelper : Interactable
{
    public CameraMover cameraMover;
    public Transform anchor;

    private bool isAnchored;

    public void SetAnchored(bool isAnchored)
    {
        this.isAnchored = isAnchored;
        if (isAnchored)
        {
            cameraMover.SetLockedToTransform(anchor);
        }
        else
        {
            cameraMover.Unlock();
        }
    }
    
    public override void OnInteract(Vector3 hitPoint)
    {
        SetAnchored(!isAnchored);
    }
}
