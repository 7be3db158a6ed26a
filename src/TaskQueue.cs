using System;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// Runs async jobs one at a time. Each Enqueue waits on a single-slot semaphore, so a job's task
/// generator starts only after the previous job has finished.
/// </summary>
public class TaskQueue {
	private readonly SemaphoreSlim semaphore = new (1);

	public async Task<T> Enqueue<T>(Func<Task<T>> taskGenerator) {
		await semaphore
			.WaitAsync();
		try {
			return await taskGenerator.Invoke();
		} finally {
			// Released in finally so a failing job still frees the queue; its exception still
			// reaches the awaiting caller.
			semaphore.Release();
		}
	}
}
