/*
 * Holds references to eight sound clips and three AudioConfig settings in one serializable object,
 * which AudioManager exposes as its audioClips field.
 */
using System;
using UnityEngine;

[Serializable]
public class AudioClips
{
    public AudioClip clickSound;
    public AudioClip earnCoinsSound;
    public AudioClip cardMoveSound;
    public AudioClip coinImpactSound;
    public AudioClip earnUpgradeSound;
    public AudioClip openGlobalUpgradesSound;
    public AudioClip dialogTextLetterSound;
    public AudioClip tapWoodSound;
    public AudioConfig cardHover;
    public AudioConfig cardClick;
    public AudioConfig buttonHover;
}
