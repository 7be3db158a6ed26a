/*
 * Passes the time elapsed since construction (or since a given startTime), divided by duration,
 * through curve into onUpdate. With duration 2, one second in passes curve.Evaluate(0.5).
 */
using System;
using UnityEngine;

public class Interpolator {
	public float duration = 1;
	public AnimationCurve curve;
	public Action<float> onUpdate;
	public Action onComplete;

	private readonly float startTime = Time.time;

	public void Evaluate(float? startTime = null) {
		startTime ??= this.startTime;

		var elapsedTime = (Time.time - startTime.Value);
		var pct = elapsedTime / duration;
		onUpdate(curve.Evaluate(pct));
		// onComplete fires on every Evaluate once pct reaches 1, so the owner must stop evaluating
		// or replace the instance.
		if (pct >= 1 && onComplete != null) {
			onComplete();
		}
	}
}
