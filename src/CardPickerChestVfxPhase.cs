/*
 * Holds, for one chest VFX phase, a particle system to play, audio settings and a rotation amount.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

[System.Serializable]
public class CardPickerChestVfxPhase
{
    public ParticleSystem toPlay;
    public AudioConfig audioConfig;
    public List<AudioConfig> audioConfigs;

    public float rotateAmount = -30f;
}
