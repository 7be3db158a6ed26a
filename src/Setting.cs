/*
 * Binds one setting of type T to a UnityEvent carrying ET: Register sets a converter, forwards
 * each event value as T to onChangedOrLoaded, calls Load, and calls Load again on every locale
 * change.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Localization.Settings;

public partial class Setting<T,ET> : ISetting
{
    public String key;
    public T defaultValue;
    public Action<T> onChangedOrLoaded;
    public UnityEvent<ET> eventToListenTo;
    public Func<ET, T> converter;

    public ISetting Register()
    {
        if (converter == null)
        {
            // Without a custom converter, values go through Convert.ChangeType, e.g. a bool toggle
            // event feeding a bool setting.
            converter = (ET x) => (T) Convert.ChangeType(x, typeof(T));
        }
        
        eventToListenTo.AddListener(value =>
        {
            onChangedOrLoaded(converter(value));
        });
        
        Load();
        
        UnityEngine.Localization.Settings.LocalizationSettings.SelectedLocaleChanged +=OnLocaleChange;
        
        return this;
    }

    public void Unregister()
    {
        // Removes every runtime listener on the event, not just the one Register added.
        eventToListenTo.RemoveAllListeners();
        UnityEngine.Localization.Settings.LocalizationSettings.SelectedLocaleChanged -=OnLocaleChange;
    }

    void OnLocaleChange(UnityEngine.Localization.Locale locale)
    {
        Load();
    }
}
