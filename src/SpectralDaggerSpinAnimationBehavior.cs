/*
 * Runs the skill named by skillName once per state entry, when the cycle position reaches
 * executeTime, looking it up in SkillManager at that moment. Exit clears the Skill and Hit
 * parameters.
 */
using UnityEngine;

public class SpectralDaggerSpinAnimationBehavior : StateMachineBehaviour
{
    public float executeTime;
    public Skill.SkillName skillName;

    private bool isFired;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
    {
        isFired = false;
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
    {
        // For example, with executeTime 0.4 the skill fires in the first frame at or past 0.4.
        // Later loop cycles do not fire again because isFired stays set.
        float currentCycleTime = animatorStateInfo.normalizedTime - (int)(animatorStateInfo.normalizedTime);
        if (!isFired && currentCycleTime >= executeTime)
        {
            // active weapon attack codes
            animator.GetComponent<SkillManager>().FindSkill(skillName).ExecuteSkill();
            isFired = true;
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
    {
        animator.SetInteger("Skill", 0);
        animator.SetInteger("Hit", 0);
    }

}
