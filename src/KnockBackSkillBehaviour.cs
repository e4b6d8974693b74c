/*
 * Runs a knock-back skill from an animation state. Entry looks up the skill by skillName and
 * spawns its audio object at the caster. Once per entry, when the cycle position reaches
 * executeTime, it switches camera shake on and executes the skill. Exit switches shake off and
 * clears the Skill and Hit parameters.
 */
using UnityEngine;

public class KnockBackSkillBehaviour : StateMachineBehaviour
{
    public float executeTime;
    public Skill.SkillName skillName;

    private bool isFired;
    private Skill_KnockBack skill;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
    {
        isFired = false;
        // The "as" cast yields null unless skillName names a Skill_KnockBack. The next line then
        // reads its skillInfo, so skillName must name one.
        skill = animator.GetComponent<SkillManager>().FindSkill(skillName) as Skill_KnockBack;
        if (skill.skillInfo.audioClip != null)
            Instantiate(skill.skillInfo.audioClip, skill.Caster.position, Quaternion.identity);
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
    {
        float currentCycleTime = animatorStateInfo.normalizedTime - (int)(animatorStateInfo.normalizedTime);
        // isFired limits the skill to one execution per entry, even if the state loops.
        if (!isFired && currentCycleTime >= executeTime)
        {
            // active weapon attack codes
            animator.GetComponent<CameraShake>().enabled = true;
            skill.ExecuteSkill();
            isFired = true;
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
    {
        animator.GetComponent<CameraShake>().enabled = false;
        animator.SetInteger("Skill", 0);
        animator.SetInteger("Hit", 0);
    }
}
