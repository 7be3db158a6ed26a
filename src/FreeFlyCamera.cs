using UnityEngine;

/// <summary>
/// Free-fly camera (WASD + mouse look).
/// - Yaw applied around WORLD_UP with Quaternion.AngleAxis
/// - Pitch applied around local X with Quaternion.AngleAxis
/// - Rotation inputs smoothed per-axis (pitch & yaw).
/// - Translation smoothed via SmoothDamp (direction magnitude remains 1; speed is handled separately).
/// </summary>
[RequireComponent(typeof(Camera))]
public class FreeFlyCamera : MonoBehaviour
{
    [Header("Look")] public float mouseSensitivity = 3f; // unscaled (not degrees per mouse pixel—Unity input is already delta'd)
    public float lookSmoothTime = 0.05f;                  // seconds, per-axis smoothing for rotation
    public float minPitch = -89f;
    public float maxPitch =  89f;

    [Header("Move")] public float moveSpeed = 10f;         // authored max speed (units/second)
    public float accelerationTime = 0.10f;                // SmoothDamp time to accelerate toward target velocity
    public float decelerationTime = 0.20f;                // SmoothDamp time to decelerate (when input returns to zero)
    public float fastSpeedMultiplier = 3f;
    public float slowSpeedMultiplier = 0.3f;

    // Internals
    private float _targetPitch;
    private float _targetYaw;

    private float _currentPitch;
    private float _currentYaw;

    private float _pitchVel; 
    private float _yawVel; 
    
    private Vector3 _currentVelocity;
    private Vector3 _velocitySmoothRef;

    /// <summary>
    /// Up is -Z here, so yaw turns around the Z axis and Q/E move along it.
    /// </summary>
    private static readonly Vector3 WORLD_UP = -Vector3.forward;

    private void Start()
    {
        SyncLookToTransform();
    }

    private void OnEnable()
    {
        SyncLookToTransform();
    }

    /// <summary>
    /// Clears motion so re-enabling does not resume drifting at the old velocity.
    /// </summary>
    private void OnDisable()
    {
        _currentVelocity = Vector3.zero;
        _velocitySmoothRef = Vector3.zero;
    }

    private void SyncLookToTransform()
    {
        // Current facing direction from the object's transform
        Vector3 f = transform.forward;

        _targetYaw =
            Mathf.Atan2(Vector3.Dot(transform.right, WORLD_UP),
                Vector3.Dot(transform.forward, WORLD_UP));


        // Yaw turns local X around WORLD_UP, so it is the signed angle from world X to the
        // current right; yawDeg = 0 with pitch 0 means facing world +Z (-WORLD_UP)
        _targetYaw = Vector3.SignedAngle(Vector3.right, transform.right, WORLD_UP);

        // Pitch: signed angle from -WORLD_UP, where pitch 0 faces, to the current forward, around object's local X
        float signedPitchDeg = Vector3.SignedAngle(-WORLD_UP, f, transform.right);
        _targetPitch = signedPitchDeg;

        // Current angles match the targets so enabling does not swing the view from stale angles.
        _currentYaw = _targetYaw;
        _currentPitch = _targetPitch;
        _pitchVel = _yawVel = 0f;
    }


    private void Update()
    {
        HandleLook();
        HandleMove();
    }

    private void HandleLook()
    {
        // Raw axes already include dt since Unity 5+, so don't multiply by dt here
        float mx = Input.GetAxisRaw("Mouse X");
        float my = Input.GetAxisRaw("Mouse Y");
        
        // For some reason mouse gets stuck with arrow keys down, so do this instead
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            // Arrow keys add a fixed 0.2 per frame, scaled by mouseSensitivity. With the default 3
            // that is 0.6° per frame, or 36°/s at 60 fps, so turn rate follows frame rate.
            mx -= 0.2f;
        }
        else if (Input.GetKey(KeyCode.RightArrow))
        {
            mx += 0.2f;
        }

        // Update targets
        _targetYaw   += mx * mouseSensitivity;
        // Subtracted because a positive angle about X tilts the view down in Unity, so mouse-up
        // looks up.
        _targetPitch -= my * mouseSensitivity;

        // Clamp pitch
        _targetPitch = Mathf.Clamp(_targetPitch, minPitch, maxPitch);

        // Yaw is never wrapped, so it can pass ±360 without the smoothed value jumping the long
        // way round.
        _currentYaw = Mathf.SmoothDamp(_currentYaw, _targetYaw, ref _yawVel, lookSmoothTime);
        _currentPitch = Mathf.SmoothDamp(_currentPitch, _targetPitch, ref _pitchVel, lookSmoothTime);

        Quaternion yaw = Quaternion.AngleAxis(_currentYaw, WORLD_UP);
        // Because yaw is applied first, this pitch acts on the already-yawed local X axis.
        Quaternion pitch = Quaternion.AngleAxis(_currentPitch, Vector3.right);

        // Yaw first, then pitch
        transform.rotation = yaw * pitch;
    }

    private void HandleMove()
    {
        // Here we allow true 3D flight (Z forward/back).
        float inZ = (Input.GetKey(KeyCode.W) ? 1f : 0f) + (Input.GetKey(KeyCode.S) ? -1f : 0f);
        float inX = (Input.GetKey(KeyCode.A) ? -1f : 0f) + (Input.GetKey(KeyCode.D) ?  1f : 0f);
        float inY = (Input.GetKey(KeyCode.Q) ? -1f : 0f) + (Input.GetKey(KeyCode.E) ?  1f : 0f);

        Vector3 dir = transform.right * inX + WORLD_UP * inY + transform.forward * inZ;
        // Normalize input direction (magnitude 1) but keep independent speed control
        dir = Vector3.ClampMagnitude(dir, 1f);

        float targetSpeed = moveSpeed;
        if (Input.GetKey(KeyCode.LeftShift)) targetSpeed *= fastSpeedMultiplier;
        // Both modifiers multiply, so holding both gives 3 × 0.3 = 0.9 of moveSpeed.
        if (Input.GetKey(KeyCode.LeftControl)) targetSpeed *= slowSpeedMultiplier;

        Vector3 targetVelocity = dir * targetSpeed;

        // Accelerate while input is non-zero; decelerate when input becomes zero
        float smoothTime = dir.sqrMagnitude > 0.0001f ? accelerationTime : decelerationTime;

        // Smoothly move the actual velocity toward the target velocity (prevents snap)
        _currentVelocity = Vector3.SmoothDamp(_currentVelocity, targetVelocity, ref _velocitySmoothRef, smoothTime);

        // Apply position
        transform.position += _currentVelocity * Time.deltaTime;
    }
}
