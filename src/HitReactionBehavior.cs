/*
 * Sets the animator's Hit integer back to 0 when the attached state exits.
 */
using UnityEngine;

public class HitReactionBehavior : StateMachineBehaviour
{
    override public void OnStateExit(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
    {
        animator.SetInteger("Hit", 0);
    }
}
