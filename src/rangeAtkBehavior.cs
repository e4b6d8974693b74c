/*
 * Fires one projectile each time a ranged attack state is entered, when the loop fraction first
 * reaches damageTime, through RangeAtk.SpawnProjectile. On exit it sets brain.Attack and the Hit
 * parameter back to 0, so RangeAtk can pick the next attack.
 */
using UnityEngine;

public class rangeAtkBehavior : StateMachineBehaviour
{
    public float damageTime;


    private bool canAtked;

    
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        canAtked = true;
        
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateinfo, int layerindex)
    {
        // Only the fraction of normalizedTime is kept, so 1.4 reads as 0.4; canAtked stops later
        // loops from firing again.
        float currentTime = stateinfo.normalizedTime - (int)stateinfo.normalizedTime;
        
        if (canAtked && currentTime >= damageTime)
        {
            animator.GetComponent<RangeAtk>().SpawnProjectile();
            canAtked = false;
        }

    }
    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.GetComponent<EnemyBrain>().Attack = 0;
        animator.SetInteger("Hit", 0);
    }
}
