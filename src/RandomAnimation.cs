/*
 * Each time its animator state is entered, puts a random clip from the list in place of the "Get
 * Hit" clip. The override controller is created and installed on first entry and reused
 * afterwards.
 */
using System.Collections.Generic;
using UnityEngine;

public class RandomAnimation : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (aoc == null)
        {
            aoc = new AnimatorOverrideController(animator.runtimeAnimatorController);
            animator.runtimeAnimatorController = aoc;
        }
        // The upper bound is exclusive, so the index stays within the list.
        AnimationClip clip = clips[Random.Range(0, clips.Count)];
        aoc["Get Hit"] = clip;
    }

    public List<AnimationClip> clips;
    AnimatorOverrideController aoc;
}
