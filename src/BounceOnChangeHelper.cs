/*
 * Gives a transform a spring-driven scale pop whenever a watched value changes. OnUpdate compares
 * each new value with the previous one and, on a change, queues DoBounce. DoBounce snaps the
 * spring to 1, aims it at the increase or decrease factor, and sets a timer that aims it back at
 * 1. Tick must be called every frame to advance the spring and write its value, times baseScale,
 * to scaleContainer.
 */
using SimpleUnitySprings;
using UnityEngine;

public class BounceOnChangeHelper<T> {
	private static readonly float BOUNCE_DELAY = 0.3f;

	/// <summary>
	/// Static, so one queue is shared by every helper with the same T. Each bounce holds the queue
	/// for debounceTime, so bounces across those helpers run one at a time.
	/// </summary>
	private static readonly TaskQueue debounceQueue = new ();

	private readonly ISpring<float> spring;
	private readonly Transform scaleContainer;
	private readonly BounceConfig<T> bounceConfig;

	private T lastValue;
	private GoodTimer timer;

	public BounceOnChangeHelper(SpringConfig springConfig, Transform scaleContainer, BounceConfig<T> bounceConfig = null) {
		spring = new Spring(1, 1, springConfig);
		this.scaleContainer = scaleContainer;
		this.bounceConfig = bounceConfig ?? new BounceConfig<T>();
	}

	public void Tick() {
		var doSpring = spring.Tick(Time.deltaTime);
		if (doSpring) {
			var scaleFactor = spring.Get();
			scaleContainer.localScale = bounceConfig.baseScale * scaleFactor;
		}
	}

	public void OnUpdate(T newValue) {
		if (!newValue.Equals(lastValue)) {
			// With no delegate the bounce is positive. For int, the first call compares against 0,
			// so OnUpdate(5) bounces.
			var doPositiveBounce = bounceConfig?.doPositiveBounce?.Invoke(newValue, lastValue) ?? true;
			DoBounce(
				doPositiveBounce
			);
		}
		lastValue = newValue;
	}
	
	private async void DoBounce(bool positive) {
		await debounceQueue.Enqueue(async () => {
			// Cancel any wind-down bounce
			timer?.Cancel();

			var pct = positive ? bounceConfig.increaseScaleFactor : bounceConfig.decreaseScaleFactor;
			spring
				.Instant(1)
				.To(pct, 0);

			// Reset after window
			timer = new GoodTimer(BOUNCE_DELAY, () => {
				spring.To(1, 0);
			});

			await Awaitable.WaitForSecondsAsync(bounceConfig.debounceTime); // Allow time to ready another change
			return 0;
		});
	}
}
