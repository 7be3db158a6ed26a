/*
 * Runs an Action each frame, or at most once per tickRate seconds, and removes itself if the
 * Action throws.
 */
using System;
using UnityEngine;

public class RunLambdaOnUpdate : MonoBehaviour {
	public Action lambda;
	/// <summary>
	/// -1 means run every frame.
	/// </summary>
	public float tickRate = -1;
	private float lastLambdaRun;

	public static RunLambdaOnUpdate AddLambda(GameObject go, Action lambda, float tickRate = -1, bool runImmediately = true) {
		var comp = go.AddComponent<RunLambdaOnUpdate>();
		comp.lambda = lambda;
		comp.tickRate = tickRate;
		if (!runImmediately) {
			// Left at 0, the first run happens as soon as Time.time exceeds tickRate; setting it
			// to now delays the first run by a full interval.
			comp.lastLambdaRun = Time.time;
		}
		return comp;
	}

	void Update() {
		try {
			if (tickRate == -1) {
				lambda();
			} else {
				if (Time.time > lastLambdaRun + tickRate) {
					lambda();
					lastLambdaRun = Time.time;
				}
			}
		} catch (Exception e) {
			Debug.Log($"Encountered exception in a lambda method. Deleting the lambda. ${e}");
			Destroy(this);
		}
	}
}
