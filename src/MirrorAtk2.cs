/*
 * Drives the damaging phase of MirrorAtk. Entry resets the fired flag, caches SkillManager and
 * spawns the optional audio object. When the cycle position first reaches start, it runs
 * ExecuteSkill1, which damages the player if they are within range and in front of the caster, and
 * switches camera shake on. Exit clears EnemyBrain's Skill and the Hit parameter and switches
 * shake off.
 */
using UnityEngine;

public class MirrorAtk2 : StateMachineBehaviour
{
    public float start;
    public GameObject audio;

    private bool isDone;
    private SkillManager skillManager;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        isDone = false;
        skillManager = animator.GetComponent<SkillManager>();

        if (audio != null)
            Instantiate(audio, animator.transform.position, Quaternion.identity);
    }

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Get normalised time
        float currentCycleTime = stateInfo.normalizedTime - (int)(stateInfo.normalizedTime);

        // isDone keeps the hit to one per entry, even if the state loops.
        if (!isDone && currentCycleTime >= start)
        {
            Skill skill = skillManager.FindSkill(Skill.SkillName.MirrorAtk);
            (skill as Skill_MirrorAtk).ExecuteSkill1();

            animator.GetComponent<CameraShake>().enabled = true;
            isDone = true;
        }
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
    {
        animator.GetComponent<EnemyBrain>().Skill = 0;
        animator.SetInteger("Hit", 0);
        animator.GetComponent<CameraShake>().enabled = false;
    }
}
