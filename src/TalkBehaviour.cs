/*
 * Clears the Talk parameter when a talk state ends, so InteractionTrigger can pick a new talk
 * animation.
 */
using UnityEngine;

public class TalkBehaviour : StateMachineBehaviour
{
    public override void OnStateExit(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
    {
        animator.SetInteger("Talk", 0);
    }
}
