/*
 * Spins the object about rotateAxis at rotateSpeed degrees per second, with the speed changing by
 * rotationAcceleration each second.
 */
using UnityEngine;

public class Rotator : MonoBehaviour {
    public float rotateSpeed = .2f;
    public Vector3 rotateAxis = Vector3.up;
    public float rotationAcceleration;
    public Space space;

    public bool fixedRotation;
    public float initialRotationAmount;
    private float rotAmt;

    private void Update() {
	    if (fixedRotation) {
		    // Fixed mode accumulates an angle and sets the world rotation directly from it,
		    // ignoring space and any prior rotation. OnEnable resets the angle but not the speed.
		    rotAmt += rotateSpeed * Time.deltaTime;
		    transform.rotation = Quaternion.AngleAxis(rotAmt, rotateAxis);
	    } else {
		    transform.Rotate(rotateAxis * rotateSpeed * Time.deltaTime, space);
	    }
	    rotateSpeed += rotationAcceleration * Time.deltaTime;
    }

    private void OnEnable() {
	    rotAmt = initialRotationAmount;
    }
}
