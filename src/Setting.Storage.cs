using System;
using UnityEngine;

/// <summary>
/// The storage half of Setting: the value lives in PlayerPrefs under key. The game's settings hold a
/// string, a bool or a float.
/// </summary>
public partial class Setting<T,ET>
{
    private Action<T> apply;

    /// <summary>
    /// Passes the value stored under key, or defaultValue if none is stored, to onChangedOrLoaded.
    /// The first Load wraps onChangedOrLoaded so that a changed value, which Register's listener
    /// hands to it, is stored under key before it runs. A locale change reloads every setting, so a
    /// value applied before it is stored would be undone by that reload.
    /// </summary>
    void Load()
    {
        if (apply == null)
        {
            apply = onChangedOrLoaded;
            onChangedOrLoaded = value =>
            {
                Save(value);
                apply(value);
            };
        }

        apply(Read());
    }

    T Read()
    {
        if (!PlayerPrefs.HasKey(key))
        {
            return defaultValue;
        }

        if (typeof(T) == typeof(string))
        {
            return (T)(object)PlayerPrefs.GetString(key);
        }

        if (typeof(T) == typeof(bool))
        {
            return (T)(object)(PlayerPrefs.GetInt(key) != 0);
        }

        return (T)(object)PlayerPrefs.GetFloat(key);
    }

    void Save(T value)
    {
        switch (value)
        {
            case string text:
                PlayerPrefs.SetString(key, text);
                break;
            case bool flag:
                PlayerPrefs.SetInt(key, flag ? 1 : 0);
                break;
            case float number:
                PlayerPrefs.SetFloat(key, number);
                break;
        }

        PlayerPrefs.Save();
    }
}
