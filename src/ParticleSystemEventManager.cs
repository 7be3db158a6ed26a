/*
 * Emits particles at a position and reports a value back as they die. Emit queues one value per
 * main-system particle and counts them. Update treats any drop in the live count as deaths and
 * dequeues that many values, oldest first, so values are matched to deaths by emission order
 * rather than by particle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ParticleSystemManagerData {
	public ParticleSystem subSystem;
	public int numToEmit;
}

public class ParticleSystemEventManager : MonoBehaviour {
	public List<ParticleSystemManagerData> subSystemData = new();
	public ParticleSystem particleSystem;

	private readonly Queue<BigDecimal> particleQueue = new ();

	private Action<BigDecimal> onParticleDeath;
	/// <summary>
	/// applyShapeToPosition makes the shape module offset each particle from the given position.
	/// </summary>
	private ParticleSystem.EmitParams emitParams = new() { applyShapeToPosition = true };
	private int numSpawnedParticles;
	private bool doBatchCallbacks;

	public void Emit(int numParticles, Vector3 position, BigDecimal value) {
		emitParams.position = position;
		particleSystem.Emit(emitParams, numParticles);
		numSpawnedParticles += numParticles;

		foreach (var sub in subSystemData) {
			// Sub-system particles are neither counted nor queued.
			sub.subSystem.Emit(emitParams, sub.numToEmit);
		}

		for (var i = 0; i < numParticles; i++) {
			particleQueue.Enqueue(value);
		}
	}

	void Update() {
		var pc = particleSystem.particleCount;
		if (pc < numSpawnedParticles) {
			if (doBatchCallbacks) {
				var sum = (BigDecimal)0;
				// For example, 10 spawned and 7 alive dequeues 3 values, summed into one callback.
				for (var i = 0; i < numSpawnedParticles - pc; i++) {
					sum += particleQueue.Dequeue();
				}
				onParticleDeath?.Invoke(sum);
			} else {
				for (var i = 0; i < numSpawnedParticles - pc; i++) {
					// Values are dequeued even with no callback set, which keeps the queue in step
					// with the count.
					onParticleDeath?.Invoke(particleQueue.Dequeue());
				}	
			}
			numSpawnedParticles = pc;
		}
	}
	
	public void SetDeathEvent(Action<BigDecimal> onParticleDeath, bool doBatchCallbacks = false) {
		this.onParticleDeath = onParticleDeath;
		this.doBatchCallbacks = doBatchCallbacks;
	}
}
