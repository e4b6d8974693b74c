/*
 * Animator state behaviour that casts the Smash skill once per state entry, when the animation
 * reaches the fraction set in start. It then runs the skill's push-back coroutine on the
 * SkillManager. On exit it clears the enemy's Skill value and the Hit parameter.
 */
using UnityEngine;

public class SkillSmashBehavior : StateMachineBehaviour
{
    bool isDone;
    public float start;
    SkillManager skillManager;
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        isDone = false;
        skillManager = animator.GetComponent<SkillManager>();
    }
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Keeps only the fractional part, so a looping state compares within the current cycle:
        // 2.35 becomes 0.35, which passes a start of 0.3. isDone still blocks later cycles until
        // the state is entered again.
        float normalized = stateInfo.normalizedTime - (int)stateInfo.normalizedTime;
        if (normalized >= start && !isDone)
        {
            Skill skill = skillManager.FindSkill(Skill.SkillName.Smash);
            skill.ExecuteSkill();
            skillManager.StartCoroutine((skill as Skill_Smash).PushBack());
            isDone = true;
        }
    }
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.GetComponent<EnemyBrain>().Skill = 0;
        animator.SetInteger("Hit", 0);
    }
}
