/*
 * Saves global data every 30 seconds and again on quit. Awake registers the static instance and
 * loads stored data before the first Update runs.
 */
using UnityEngine;

public class AutoSaveManager : MonoBehaviour
{
    private static readonly float AUTO_SAVE_INTERVAL = 30; // seconds

    public static AutoSaveManager instance;

    public DialogController dialogController;
    
    private float lastSaveTime = 0;
    
    private void Awake()
    {
        instance = this;
        GlobalDataStore.MaybeLoad();
    }

    private void Update()
    {
        // Time.time is scaled game time, so the timer stops while timeScale is zero.
        if (Time.time - lastSaveTime > AUTO_SAVE_INTERVAL)
        {
            AutoSave();
        }
    }

    public void AutoSave()
    {
        GlobalDataStore.Save(false);
        lastSaveTime = Time.time;
    }

    private void OnApplicationQuit()
    {
        AutoSave();
    }
}
