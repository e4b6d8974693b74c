/*
 * When the revive state ends, ActionControl.SetRevive is called on the character.
 */
using UnityEngine;

public class ReviveBehavior : StateMachineBehaviour
{
    public override void OnStateExit(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
    {
        animator.GetComponent<ActionControl>().SetRevive();
    }
}
