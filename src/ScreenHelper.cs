/*
 * Maps between screen pixels and world points on planes facing along the z axis. Pixel positions
 * are divided by the screen size to get viewport coordinates. They are cast as rays from the
 * camera, and each ray is met with a plane at z = 0 (the board) or at an offset height. The safe
 * draw rect is built from the two safe-area corners projected this way. Every method falls back to
 * Camera.main when no camera is given.
 */
using UnityEngine;

public class ScreenHelper
{
    /// <summary>
    /// Scratch buffers shared by every GetSafeDrawRectOnPlane call, so no arrays are allocated per
    /// call. Each call overwrites the previous call's points.
    /// </summary>
    private static readonly Vector3[] viewportCorners = new Vector3[2];
    private static readonly Vector3[] worldPoints = new Vector3[2];
    
    public static Rect GetSafeDrawRectOnBoard(Camera camera = null)
    {
        return GetSafeDrawRectOnPlane(new Plane(-Vector3.forward, Vector3.zero), camera);
    }
    
    public static Rect GetSafeDrawRectFromDist(float heightOffBoard, Camera camera = null)
    {
        // A plane with normal -forward and distance d holds the points where z = d. A
        // heightOffBoard of 2 therefore gives the plane z = -2.
        return GetSafeDrawRectOnPlane(new Plane(-Vector3.forward, -heightOffBoard), camera);
    }
    
    public static Rect GetSafeDrawRectOnPlane(Plane plane, Camera camera = null)
    {
        camera = camera != null ? camera : Camera.main;
        var safeArea = Screen.safeArea;
        float screenWidth = Screen.width;
        float screenHeight = Screen.height;
        // Safe-area pixels divided by screen size give viewport coordinates from 0 to 1. A safe
        // area starting at x = 40 on a 1000-pixel-wide screen gives 0.04.
        viewportCorners[0] = new Vector3(safeArea.xMin / screenWidth, safeArea.yMin / screenHeight, 0);
        viewportCorners[1] = new Vector3(safeArea.xMax / screenWidth, safeArea.yMax / screenHeight, 0);
        
        for (int i = 0; i < viewportCorners.Length; i++)
        {
            var ray = camera.ViewportPointToRay(viewportCorners[i]);
            // A corner whose ray misses the plane keeps the point the buffer held from the
            // previous call.
            if (plane.Raycast(ray, out var enter))
            {
                worldPoints[i] = ray.GetPoint(enter);
            }
        }

        // The rect starts at the lower-left safe corner; its width and height are the world-space
        // differences to the upper-right corner.
        return new Rect(worldPoints[0].x, worldPoints[0].y, worldPoints[1].x - worldPoints[0].x,
            worldPoints[1].y - worldPoints[0].y);
    }
    
    public static Vector3 ScreenPosToBoardPos(Vector2 screenPos, Camera camera = null)
    {
        return ScreenPosToPlanePos(screenPos, new Plane(-Vector3.forward, Vector3.zero), camera);
    }

    public static Vector3 ScreenPosToDistFromBoard(Vector2 screenPos, float heightOffBoard, Camera camera = null)
    {
        return ScreenPosToPlanePos(screenPos, new Plane(-Vector3.forward, -heightOffBoard), camera);
    }

    public static Vector3 ScreenPosToPlanePos(Vector2 screenPos, Plane plane, Camera camera = null)
    {
        camera = camera != null ? camera : Camera.main;
        // ViewportPointToRay takes 0 to 1 coordinates rather than pixels, hence the division by
        // screen size.
        screenPos = new Vector2(screenPos.x / Screen.width, screenPos.y / Screen.height);
        var ray = camera.ViewportPointToRay(screenPos);
        if (plane.Raycast(ray, out var enter))
        {
            return ray.GetPoint(enter);
        }

        // Reached when the ray runs parallel to the plane or points away from it.
        throw new System.Exception("Invalid position received");
    }

    public static Vector3 RectPointToWorldPointOnBoard(Vector2 rectPoint)
    {
        // The implicit Vector2 to Vector3 conversion keeps x and y and sets z to 0, which is the
        // board plane.
        return rectPoint;
    }
}
