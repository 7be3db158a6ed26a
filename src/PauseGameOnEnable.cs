using UnityEngine;

/// <summary>
/// Pauses game time while enabled and unpauses when disabled, so each enable is matched by one
/// unpause in GameTimeManager's stack.
/// </summary>
public class PauseGameOnEnable : MonoBehaviour
{
    void OnEnable()
    {
        GameTimeManager.Pause();
    }

    void OnDisable()
    {
        GameTimeManager.Unpause();
    }
}
