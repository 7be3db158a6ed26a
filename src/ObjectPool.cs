/*
 * Hands out reusable objects in a fixed order, creating one through createObjFunc only when every
 * pooled object is already handed out since the last reset. ResetPool rewinds the count without
 * dropping objects. RunOnPoolRemainder then visits the objects not taken: with five pooled and
 * three taken, indexes 3 and 4.
 */
using System;
using System.Collections.Generic;

public class ObjectPool<T> {
	private readonly List<T> pool = new();
	private readonly Func<T> createObjFunc;
	private int count;

	public ObjectPool(Func<T> createObjFunc) {
		this.createObjFunc = createObjFunc;
	}

	public void ResetPool() {
		count = 0;
	}

	public T GetObject() {
		if (pool.Count > count) {
			return pool[count++];
		}
		var obj = createObjFunc();
		pool.Add(obj);
		count++;
		return obj;
	}

	public void RunOnPoolRemainder(Action<T> a) {
		for (var i = count; i < pool.Count; i++) {
			a(pool[i]);
		}
	}
}
