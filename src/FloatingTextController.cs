/*
 * A singleton that hands out pooled FloatingText labels. Create takes a label from the pool,
 * configures it, and schedules its return to the pool with a timer. Awake sets instance before
 * Start builds the pool, and the pool's create function reads instance.
 */
using UnityEngine;
using UnityEngine.Pool;
using UnityEngine.UI;

public class FloatingTextController : MonoBehaviour
{
    public static FloatingTextController instance;
    public FloatingText floatingTextPrefab;

    private IObjectPool<FloatingText> pool;
    
    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
          // New labels are spawned far off-screen under this transform until their first
          // LateUpdate places them.
          pool = new UnityEngine.Pool.ObjectPool<FloatingText>(
              createFunc: () => Instantiate(instance.floatingTextPrefab, new Vector3(-99999, -99999, 0), Quaternion.identity, instance.transform),
              actionOnGet: (go) =>
              {
                  go.gameObject.SetActive(true);
              },
              actionOnRelease: (go) =>
              {
                  go.gameObject.SetActive(false);
              },
              actionOnDestroy: (go) =>
              {
                  Destroy(go);
              },
              collectionCheck: true,
              defaultCapacity: 10,
              maxSize: 10000);
    }

    public static FloatingText Create(string text, Vector3 worldPos, Color color, int size, Vector2 screenOffset, int fadeTimeMs = 1200)
    {
        var result = instance.pool.Get();
        result.SetWorldPos(worldPos);
        result.SetText(text);
        result.SetColor(color);
        result.SetTextSize(size);
        result.SetOffset(screenOffset);
        result.fadeTimeMs = fadeTimeMs;
        
        // Release happens 800 ms after the fade starts, which leaves time for the shrink to play.
        // For example, the default of 1200 ms gives a 2.0 second timer.
        new GoodTimer((fadeTimeMs + 800) / 1000f, () =>
        {
            instance.pool.Release(result);
        });
        return result;
    }

    private void Awake()
    {
        instance = this;
    }
}
