/*
 * Starts every listed SpringAnimator when interacted with.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpringAnimatorInteractable : Interactable
{
    public List<SpringAnimator> springAnimators = new List<SpringAnimator>();


    public override void OnInteract(Vector3 hitPoint)
    {
        Trigger();
    }

    private void Trigger()
    {
        foreach (var animator in springAnimators)
        {
            // The run is not awaited, so all animators play at the same time. Any animator already
            // animating ignores the call.
            animator.DoAnimation();
        }
    }
}
