/*
 * On entering the state, looks up MirrorAtk, spawns the optional audio object at the character and
 * runs ExecuteSkill. That call places the mirror effect range units ahead of the caster, facing
 * back toward it.
 */
using UnityEngine;

public class SkillMirrorAtkBehavior : StateMachineBehaviour
{
    SkillManager skillManager;
    public GameObject audio;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // get Skill Manager
        skillManager = animator.GetComponent<SkillManager>();
        Skill skill = skillManager.FindSkill(Skill.SkillName.MirrorAtk);

        if (audio != null)
            Instantiate(audio, animator.transform.position, Quaternion.identity);

        skill.ExecuteSkill();
    }
}
