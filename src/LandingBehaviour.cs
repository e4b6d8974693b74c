/*
 * When the landing state ends, the character's ActionControl status is reset.
 */
using UnityEngine;

public class LandingBehaviour : StateMachineBehaviour
{
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.GetComponent<ActionControl>().ResetStatus();       
    }
}
