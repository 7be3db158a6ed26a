/*
 * Switches a lamp on or off when clicked. Each change plays an on or off sound, turns the linked
 * objects on or off, and sets the emissive colour. The emissive colour is set only if a renderer
 * was assigned.
 */
using System.Collections.Generic;
using UnityEngine;

public class LampController : Interactable
{
    public Renderer lampRenderer;
    public List<GameObject> enabledWhenOn = new List<GameObject>();

    public AudioConfig onAudio;
    public AudioConfig offAudio;
    
    [ColorUsage(true, true)]
    public Color emissiveColorWhenOn;
    public string emissiveColorName = "_Emissive_Color";

    private Material lampMaterialToEdit;
    private bool isOn = true;

    private void Start()
    {
        if (lampRenderer != null)
        {
            // The lamp edits its own copy of the material, so its emissive changes stay on this
            // renderer.
            lampMaterialToEdit = new Material(lampRenderer.material);
            lampRenderer.material = lampMaterialToEdit;
        }
        
        // Applies the starting state without sound, so the linked objects and the emission match
        // isOn when the scene loads.
        SetOn(isOn, true);
    }

    public void Toggle()
    {
        SetOn(!isOn);
    }

    public void SetOn(bool isOn, bool skipSound = false)
    {
        this.isOn = isOn;
        
        if (!skipSound)
        {
            AudioManager.PlaySound(isOn ? onAudio : offAudio, transform);
        }

        foreach (var obj in enabledWhenOn)
        {
            obj.SetActive(isOn);
        }

        if (lampMaterialToEdit != null)
        {
            // Off is shown by black emission, not by turning the renderer off.
            lampMaterialToEdit.SetColor(emissiveColorName, isOn ? emissiveColorWhenOn : Color.black);
        }
    }

    public override void OnInteract(Vector3 hitPoint)
    {
        Toggle();
    }
}
