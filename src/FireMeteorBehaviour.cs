/*
 * Fires the FireMeteor skill once per state entry, when the cycle position first reaches start,
 * using the SkillManager cached on entry. Exit clears EnemyBrain's Skill and the Hit parameter.
 */
using UnityEngine;

public class FireMeteorBehaviour : StateMachineBehaviour
{
    public float start;
    
    private bool isDone;
    private SkillManager skillManager;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
    {
        skillManager = animator.GetComponent<SkillManager>();
        isDone = false;
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
    {
        float currentCycleTime = animatorStateInfo.normalizedTime - (int)(animatorStateInfo.normalizedTime);

        // isDone blocks repeat fires on later frames and on later loop cycles until the state is
        // entered again.
        if (!isDone && currentCycleTime >= start)
        {
            (skillManager.FindSkill(Skill.SkillName.FireMeteor) as Skill_FireMeteor).ExecuteSkill();
            isDone = true;
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Clears the brain's chosen skill so it can attack or pick a new skill again.
        animator.GetComponent<EnemyBrain>().Skill = 0;
        animator.SetInteger("Hit", 0);
    }
}
