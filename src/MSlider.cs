/*
 * Adds a pointer-up event to a Slider so listeners react once a drag ends, getting the slider's
 * value at release rather than every intermediate value.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class MSlider : MonoBehaviour {
    public TMP_Text label;
    public Slider slider;

    [SerializeField]
    private MSliderEvent m_OnValueChangedAndMouseUp = new MSliderEvent();

    public MSliderEvent onValueChangedAndMouseUp {
        get => this.m_OnValueChangedAndMouseUp;
        set => this.m_OnValueChangedAndMouseUp = value;
    }

    private void Start() {
        // The trigger is attached in Start, so releases before then are not reported.
        EventTrigger trigger = slider.gameObject.AddComponent<EventTrigger>();
        EventTrigger.Entry entry = new EventTrigger.Entry() {
            eventID = EventTriggerType.PointerUp
        };
        entry.callback.AddListener((data) => { onValueChangedAndMouseUp?.Invoke(this.slider.value); });
        trigger.triggers.Add(entry);
    }

    [Serializable]
    public class MSliderEvent : UnityEvent<float> { }
}
