/*
 * Each IK pass aims the character's gaze at the point where the cursor's camera ray meets a plane
 * with normal along Z, easing toward it rather than jumping.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class JokerHeadIKController : MonoBehaviour
{
    [Header("IK Settings")]
    [Range(0.0f, 1.0f)] public float weight = 1.0f;
    [Range(0.0f, 1.0f)] public float bodyWeight = 0.3f;
    [Range(0.0f, 1.0f)] public float headWeight = 1.0f;
    [Range(0.0f, 1.0f)] public float eyesWeight = 1.0f;
    [Range(0.0f, 1.0f)] public float clampWeight = 0.5f;
    public float snapFactor = 0.5f;
    public Vector3 planeHeight;
    
    private Animator animator;
    /// <summary>
    /// Starts at the world origin, so the first frames ease in from there.
    /// </summary>
    private Vector3 currentLookLocation;

    void Start()
    {
        animator = GetComponent<Animator>();
    }

    void OnAnimatorIK(int layerIndex)
    {
        animator.SetLookAtWeight(weight, bodyWeight, headWeight, eyesWeight, clampWeight);
        // snapFactor is the share of the remaining gap closed per pass: at 0.5, a target 4 units
        // away is 2 units off after one pass.
        currentLookLocation = Vector3.Lerp(currentLookLocation, CursorToWorldOnPlaneZ(), snapFactor);
        animator.SetLookAtPosition(currentLookLocation);
    }

    private Vector3 CursorToWorldOnPlaneZ()
    {
        // Generate a ray from the cursor position
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        // Plane facing down the Z axis through planeHeight
        Plane plane = new Plane(Vector3.forward, planeHeight);
        float distanceToPlane;

        // Raycast fails when the ray runs parallel to the plane or the plane lies behind the
        // camera.
        if (plane.Raycast(ray, out distanceToPlane))
        {
            return ray.GetPoint(distanceToPlane);
        }

        // If the ray does not hit the plane, return a default position
        return transform.position;
    }
}
