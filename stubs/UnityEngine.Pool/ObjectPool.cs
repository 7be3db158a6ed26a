// Stand-in for UnityEngine.Pool (IObjectPool<T>, ObjectPool<T>, PooledObject<T>) from the Unity engine,
// which is not available here. A stack of inactive elements: Get reuses the last released one or
// creates a new one, Release returns it (or destroys it once maxSize are already waiting).
using System;
using System.Collections.Generic;

namespace UnityEngine.Pool {
    public interface IObjectPool<T> where T : class {
        int CountInactive { get; }
        T Get();
        PooledObject<T> Get(out T v);
        void Release(T element);
        void Clear();
    }

    /// <summary>Returned by Get(out T); disposing it releases the element to its pool.</summary>
    public struct PooledObject<T> : IDisposable where T : class {
        readonly T value;
        readonly IObjectPool<T> pool;

        internal PooledObject(T value, IObjectPool<T> pool) {
            this.value = value;
            this.pool = pool;
        }

        void IDisposable.Dispose() => pool.Release(value);
    }

    public class ObjectPool<T> : IDisposable, IObjectPool<T> where T : class {
        readonly List<T> inactive;
        readonly Func<T> createFunc;
        readonly Action<T> actionOnGet;
        readonly Action<T> actionOnRelease;
        readonly Action<T> actionOnDestroy;
        readonly int maxSize;
        readonly bool collectionCheck;

        public ObjectPool(Func<T> createFunc, Action<T> actionOnGet = null, Action<T> actionOnRelease = null,
            Action<T> actionOnDestroy = null, bool collectionCheck = true, int defaultCapacity = 10, int maxSize = 10000) {
            if (createFunc == null) throw new ArgumentNullException(nameof(createFunc));
            if (maxSize <= 0) throw new ArgumentException("Max Size must be greater than 0", nameof(maxSize));
            inactive = new List<T>(defaultCapacity);
            this.createFunc = createFunc;
            this.actionOnGet = actionOnGet;
            this.actionOnRelease = actionOnRelease;
            this.actionOnDestroy = actionOnDestroy;
            this.maxSize = maxSize;
            this.collectionCheck = collectionCheck;
        }

        /// <summary>Every element the pool made and has not destroyed, active or waiting.</summary>
        public int CountAll { get; private set; }
        public int CountActive => CountAll - CountInactive;
        public int CountInactive => inactive.Count;

        public T Get() {
            T element;
            if (inactive.Count == 0) {
                element = createFunc();
                CountAll++;
            } else {
                element = inactive[inactive.Count - 1];
                inactive.RemoveAt(inactive.Count - 1);
            }
            actionOnGet?.Invoke(element);
            return element;
        }

        public PooledObject<T> Get(out T v) => new PooledObject<T>(v = Get(), this);

        public void Release(T element) {
            if (collectionCheck && inactive.Count > 0 && inactive.Contains(element))
                throw new InvalidOperationException("Trying to release an object that has already been released to the pool.");
            actionOnRelease?.Invoke(element);
            if (CountInactive < maxSize) {
                inactive.Add(element);
            } else {
                CountAll--;
                actionOnDestroy?.Invoke(element);
            }
        }

        /// <summary>Destroys the waiting elements and forgets every element, active ones included.</summary>
        public void Clear() {
            if (actionOnDestroy != null)
                foreach (var element in inactive) actionOnDestroy(element);
            inactive.Clear();
            CountAll = 0;
        }

        public void Dispose() => Clear();
    }
}
