/*
 * Plays a one-shot color flash by setting a named material color to maxColor scaled by the curve
 * value each frame. Each call adds a RunLambdaOnUpdate component to the singleton's GameObject,
 * which evaluates an Interpolator and destroys itself on completion. Awake must have run first so
 * that instance is set.
 */
using System.Collections.Generic;
using UnityEngine;

public class FlashManager : MonoBehaviour {
	public static FlashManager instance;

	public AnimationCurve curve;

	void Awake() {
		instance = this;
	}

	public static void PlayFlashAnimation(List<Material> materials, string materialColorName, Color maxColor, float duration) {
		var lambda = instance.gameObject.AddComponent<RunLambdaOnUpdate>();
		var anim = new Interpolator {
			curve = instance.curve,
			duration = duration,
			onUpdate = pct => {
				foreach (var mat in materials) {
					mat.SetColor(materialColorName, maxColor * pct);
				}
			},
			onComplete = () => {
				Destroy(lambda);
			}
		};
		lambda.lambda = () => {
			anim.Evaluate();
		};
	}

	public static void PlayFlashAnimation(Material material, string materialColorName, Color maxColor, float duration) {
		PlayFlashAnimation(new List<Material>() { material }, materialColorName, maxColor, duration);
	}
}
