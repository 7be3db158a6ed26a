/*
 * Advances both saved game clocks each frame by scaled delta time, so pausing or slowing Unity's
 * time scale also stops or slows them. The time scale itself is managed as a stack. Pause and
 * SlowDownTime each push a scale. Each Unpause pops one and restores the scale beneath it, or 1
 * when the stack is empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameTimeManager : MonoBehaviour
{
    private static readonly Stack<float> slowTimeStack = new ();

    void Start()
    {
        Time.timeScale = 1;
    }

    void Update()
    {
        GlobalDataStore.ds.elapsedGameTime += Time.deltaTime;
        GlobalDataStore.ds.totalElapsedGameTime += Time.deltaTime;
        Shader.SetGlobalFloat("_UnscaledTime", Time.unscaledTime);
    }

    public static void Pause()
    {
        SetTimeScale(0f);
    }

    public static void Unpause()
    {
        if (GameTimeManager.slowTimeStack.Count == 0)
        {
            Debug.LogWarning("Unpause occured without a matching slow/pause event");
            return;
        }

        GameTimeManager.slowTimeStack.Pop();

        if (GameTimeManager.slowTimeStack.Count == 0)
        {
            Time.timeScale = 1;
        }
        else
        {
            Time.timeScale = GameTimeManager.slowTimeStack.Peek();
        }
    }

    /// <summary>
    /// After the wait it pops whatever entry is on top at that moment, which need not be the one
    /// this call pushed.
    /// </summary>
    public static async void SlowDownTime(float durationSec)
    {
        SetTimeScale(0.5f);
        await Awaitable.WaitForSecondsAsync(durationSec);
        Unpause();
    }

    private static void SetTimeScale(float scale)
    {
        Time.timeScale = scale;
        GameTimeManager.slowTimeStack.Push(scale);
    }

    public static async Awaitable Delay(float seconds, bool useUnscaledTime = false)
    {
        var elapsed = 0f;
        // Delta is summed frame by frame, so a caller can pass unscaled time and have the delay
        // still end while the game is paused.
        while (elapsed < seconds)
        {
            elapsed += useUnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
            await Awaitable.NextFrameAsync();
        }
    }
}
