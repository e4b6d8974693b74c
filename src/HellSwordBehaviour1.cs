/*
 * Runs the first stage of the HellSword skill once per state entry, when the state's progress
 * reaches start. That stage creates the indicator that HellSwordBehavour2 reads on entry, so this
 * state must play first. It clears only Hit on exit, leaving the brain's Skill value for the
 * second stage to clear.
 */
using UnityEngine;

public class HellSwordBehaviour1 : StateMachineBehaviour
{
    public float start;

    private SkillManager skillManager;
    private bool isDone;
    
    public override void OnStateEnter(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
    {
        skillManager = animator.GetComponent<SkillManager>();
        isDone = false;
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
    {
        float t = animatorStateInfo.normalizedTime - (int)animatorStateInfo.normalizedTime;

        if(!isDone && t >= start)
        {
            (skillManager.FindSkill(Skill.SkillName.HellSword) as Skill_HellSword).ExecuteSkill();
            isDone = true;
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetInteger("Hit", 0);
    }
}
