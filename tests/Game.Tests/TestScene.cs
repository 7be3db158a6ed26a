using System;
using UnityEngine;

/// <summary>The few scene objects a test needs, wired by hand as a scene file would.</summary>
static class TestScene {
    /// <summary>A T on an object of its own, its fields set by wire before it wakes; left inactive for a prefab.</summary>
    public static T Add<T>(Action<T> wire = null, bool active = true, params Type[] types) where T : Component {
        var go = new GameObject(typeof(T).Name, types);
        go.SetActive(false);
        var c = go.AddComponent<T>();
        wire?.Invoke(c);
        go.SetActive(active);
        return c;
    }

    /// <summary>The AudioManager that upgrades and effects play their sounds through (no clips: nothing is heard).</summary>
    public static AudioManager Audio() => Add<AudioManager>(a => {
        a.audioClips = new AudioClips();
        a.audioPrefab = Add<AudioSourceController>(s => s.audioSource = s.gameObject.AddComponent<AudioSource>(), false);
    });
}
