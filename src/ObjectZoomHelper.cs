/*
 * A click zooms the camera to a preset spot and zoom, or returns it to the position and zoom saved
 * before that.
 */
using UnityEngine;

public class ObjectZoomHelper : Interactable
{
    public CameraMover cameraMover;
    public float zoomLevel;
    public Transform zoomedCamPosition;

    private Vector3 previousPosition;
    private float previousZoomLevel = -300f;

    public void SetFocused(bool isFocused)
    {
        if (isFocused)
        {
            previousPosition = cameraMover.transform.position;
            previousZoomLevel = cameraMover.GetZoomLevel();
            // The camera keeps its current z, so only x and y move to the target.
            cameraMover.SetPositionAndZoomLevel(new Vector3(zoomedCamPosition.position.x, zoomedCamPosition.position.y, cameraMover.transform.position.z), zoomLevel);
        }
        else
        {
            cameraMover.SetPositionAndZoomLevel(previousPosition, previousZoomLevel);
        }
    }
    
    public override void OnInteract(Vector3 hitPoint)
    {
        // The helper counts as focused when the current zoom matches zoomLevel; any other zoom
        // saves the current view and focuses again.
        SetFocused(!Mathf.Approximately(cameraMover.GetZoomLevel(), zoomLevel));
    }
}
