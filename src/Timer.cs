/*
 * Runs callbacks after a delay measured in game time. Each GoodTimer registers itself with
 * TimerManager.instance when constructed, so the manager's Awake must run first. The manager's
 * Update fires the callback of each finished, uncanceled timer once and then drops it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public class GoodTimer {
	private readonly float waitTimeSec;
	private readonly Action callback;
	private readonly float startTime;
	private bool isCanceled;

	public GoodTimer(float waitTimeSec, Action callback) {
		this.waitTimeSec = waitTimeSec;
		this.callback = callback;
		this.startTime = Time.time;
		TimerManager.RegisterTimer(this);
	}

	public void Cancel() {
		// Canceling only suppresses the callback; the timer is still removed once its time passes.
		isCanceled = true;
	}

	public void InvokeCallback() {
		if (!isCanceled) callback.Invoke();
	}

	public bool IsFinished() {
		// A timer created at 2.0 with 0.3 seconds finishes on the first frame where Time.time is
		// at least 2.3.
		return startTime + waitTimeSec <= Time.time;
	}
}

public class TimerManager : MonoBehaviour {
	public static TimerManager instance;
	private readonly HashSet<GoodTimer> timers = new();
	private readonly HashSet<GoodTimer> toRemove = new();
	private readonly HashSet<GoodTimer> copy = new();

	void Awake() {
		instance = this;
	}

	void Update() {
		toRemove.Clear();
		copy.Clear();
		copy.UnionWith(timers);
		// toRemove will have length equivalent to timers.count which is not an issue
		// but we should be able to handle a timer that changes this list in its callback
		foreach (var t in copy) {
			if (t.IsFinished()) {
				try {
					t.InvokeCallback();
				} catch (Exception e) {
					Debug.LogWarning($"Timer had an exception when executing. Ignoring. ${e}");
				}
				// Removed even when the callback threw, so a failing timer never runs again.
				toRemove.Add(t);
			}
		}
		foreach (var t in toRemove) {
			timers.Remove(t);
		}
	}

	public static void RegisterTimer(GoodTimer timer) {
		instance.timers.Add(timer);
	}
}
