/*
 * Gives feedback on press: it plays each sound at the hit point and spawns each effect prefab
 * there for a limited time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Serializable, so the list can be edited in the inspector.
/// </summary>
[Serializable]
public class VfxData
{
    public GameObject prefab;
    public Vector3 offset;
    public float duration = 2f;

}
public class TappableObject : Interactable
{
    public List<AudioConfig> audioToPlay = new List<AudioConfig>();
    public List<VfxData> vfx = new List<VfxData>();

    public override void OnInteractionDown(Vector3 hitPoint)
    {
        foreach(var audio in audioToPlay)
        {
            AudioManager.PlaySound(audio, hitPoint);
        }
        foreach(var vfxData in vfx)
        {
            // The effect appears at hitPoint plus offset, keeps the prefab's own rotation, is
            // parented to this object and is destroyed after duration seconds.
            Destroy(Instantiate(vfxData.prefab, hitPoint + vfxData.offset, vfxData.prefab.transform.rotation, transform), vfxData.duration);
        }
    }
}
