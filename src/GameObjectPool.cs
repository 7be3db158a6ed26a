/*
 * Wraps Unity's ObjectPool for GameObjects and keeps one shared pool per string key in a static
 * registry, so every caller using the same key reuses instances of one prefab. Instances are
 * created under the given parent, activated when taken and deactivated when released.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Pool;

public class GameObjectPool : IObjectPool<GameObject>
{
    private static readonly Dictionary<string, GameObjectPool> pools = new();

    private readonly IObjectPool<GameObject> pool;

    /// <summary>
    /// Only the first call for a key uses prefab and parent; later calls with that key return the
    /// existing pool and ignore both arguments.
    /// </summary>
    public static GameObjectPool Get(string key, GameObject prefab, Transform parent)
    {
        if (!pools.ContainsKey(key))
        {
            pools[key] = new GameObjectPool(prefab, parent);
        }

        return pools[key];
    }

    public GameObjectPool(GameObject prefab, Transform parent)
    {
        // With collectionCheck on, releasing an object already in the pool throws; inactive
        // objects beyond maxSize are destroyed instead of kept.
        pool = new UnityEngine.Pool.ObjectPool<GameObject>(
            createFunc: () => UnityEngine.Object.Instantiate(prefab, parent),
            actionOnGet: go => go.SetActive(true),
            actionOnRelease: go => go.SetActive(false),
            actionOnDestroy: go => UnityEngine.Object.Destroy(go),
            collectionCheck: true,
            defaultCapacity: 10,
            maxSize: 10000);
    }

    public int CountInactive => pool.CountInactive;

    public void Clear()
    {
        pool.Clear();
    }

    public GameObject Get()
    {
        return pool.Get();
    }

    public PooledObject<GameObject> Get(out GameObject v)
    {
        return pool.Get(out v);
    }

    public void Release(GameObject element)
    {
        pool.Release(element);
    }
}
