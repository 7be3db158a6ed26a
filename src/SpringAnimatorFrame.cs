/*
 * Inspector-editable data for one animation step: a target Transform, two SpringConfig settings, a
 * hold duration, audio configs and a payout flag.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleUnitySprings;

[System.Serializable]
public class SpringAnimatorFrame
{
    public Transform transform;
    public SpringConfig springConfig;
    public SpringConfig rotateSpringConfig;
    public float holdPositionDuration;
    public AudioConfig audioInfo;
    public List<AudioConfig> audioInfos = new List<AudioConfig>();
    public bool triggerPayout;
}
