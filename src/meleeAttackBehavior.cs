/*
 * Delivers one melee hit each time an enemy's attack animation state is entered. When the loop
 * fraction reaches damageTime, MeleeAtk.DealDmg runs and the optional audio prefab is spawned. On
 * exit, brain.Attack and the Hit parameter return to 0.
 */
using UnityEngine;

public class meleeAttackBehavior : StateMachineBehaviour
{
    public float damageTime;
    public GameObject audio;

    private bool canAtked;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        canAtked = true;
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateinfo, int layerindex)
    {
        float currentTime = stateinfo.normalizedTime - (int)stateinfo.normalizedTime;

        // canAtked is set only on entry, so a looping state still hits once.
        if (canAtked && currentTime >= damageTime)
        {
            animator.GetComponent<MeleeAtk>().DealDmg();
            if (audio != null)
                Instantiate(audio, animator.transform.position, Quaternion.identity);
            canAtked = false;
        }
    }
    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Zero lets MeleeAtk's SlowUpdate choose the next attack.
        animator.GetComponent<EnemyBrain>().Attack = 0;
        animator.SetInteger("Hit", 0);
    }
}
