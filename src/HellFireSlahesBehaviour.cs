/*
 * Fires the HellFireSlashes skill once for each entry of slashesTimeList as the animation state
 * progresses. On exit it clears the enemy brain's Skill and the Hit parameter.
 */
using System.Collections.Generic;
using UnityEngine;

public class HellFireSlahesBehaviour : StateMachineBehaviour
{
    public List<float> slashesTimeList;

    private int index;
    private SkillManager skillManager;
    private bool isDone;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
    {
        index = 0;
        isDone = false;
        skillManager = animator.GetComponent<SkillManager>();
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
    {
        float t = animatorStateInfo.normalizedTime - (int)animatorStateInfo.normalizedTime;

        // The !isDone test comes first, so index is never read past the end. The list needs at
        // least one entry, and entries are checked in list order, one per frame at most. With
        // times 0.2, 0.5 and 0.8 and a first t of 0.55, slashes 0 and 1 fire on consecutive
        // frames.
        if(!isDone && t >= slashesTimeList[index])
        {
            (skillManager.FindSkill(Skill.SkillName.HellFireSlashes) as Skill_HellFireSlashes).ExecuteSkill();
            index++;
            if(index == slashesTimeList.Count)
                isDone = true;
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
    {
        animator.GetComponent<EnemyBrain>().Skill = 0;
        animator.SetInteger("Hit", 0);
    }
}
