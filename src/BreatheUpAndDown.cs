/*
 * Moves toMove back and forth between two transforms forever, easing along curve. After delay
 * seconds, Awake builds an Interpolator from start to end, and Update evaluates it each frame.
 * Completion builds a new Interpolator with the ends swapped, so each leg times itself from its
 * own creation.
 */
using UnityEngine;

public class BreatheUpAndDown : MonoBehaviour {
	public bool useRotation = true;
	public AnimationCurve curve;
	public Transform toMove;
	public Transform startPos;
	public Transform endPos;
	public float duration;
	public float delay;
	public bool useLocal;

	private Interpolator interpolator;

	private async void Awake() {
		await Awaitable.WaitForSecondsAsync(delay);
		Go(startPos, endPos);
	}

	// Update is called once per frame
	void Update() {
		// Stays null until the delay in Awake has passed, so nothing moves before then.
		interpolator?.Evaluate();
	}

	void Go(Transform start, Transform end) {
		interpolator = new Interpolator {
			curve = this.curve,
			duration = this.duration,
			onUpdate = amt => {
				if (useLocal) {
					// LerpUnclamped lets curve values above 1 or below 0 overshoot past the end
					// points instead of stopping at them.
					var pos = Vector3.LerpUnclamped(start.localPosition, end.localPosition, amt);
					toMove.localPosition = pos;
				} else {
					var pos = Vector3.LerpUnclamped(start.position, end.position, amt);
					toMove.position = pos;
				}
				if (useRotation) {
					if (useLocal) {
						var rot = Quaternion.LerpUnclamped(start.localRotation, end.localRotation, amt);
						toMove.localRotation = rot;
					} else {
						var rot = Quaternion.LerpUnclamped(start.rotation, end.rotation, amt);
						toMove.rotation = rot;
					}
				}
			},
			onComplete = () => {
				Go(end, start);
			}
		};
	}
}
