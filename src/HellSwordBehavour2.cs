/*
 * Runs the second stage of HellSword. On entry it stops the indicator circle from following the
 * player, which needs the indicator from the first stage. At start it spawns the sword, turns on
 * camera shake and plays the optional audio. Once progress reaches end it turns the shake off. On
 * exit it clears the enemy brain's Skill and the Hit parameter.
 */
using UnityEngine;

public class HellSwordBehavour2 : StateMachineBehaviour
{
    public float start;
    public float end;
    public GameObject audio;

    private SkillManager skillManager;
    private CameraShake cameraShake;
    private bool isDone;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
    {
        skillManager = animator.GetComponent<SkillManager>();
        cameraShake = animator.GetComponent<CameraShake>();
        (skillManager.FindSkill(Skill.SkillName.HellSword) as Skill_HellSword).target.GetComponent<HellSwordCircleControl>().enabled = false;
        isDone = false;
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
    {
        float t = animatorStateInfo.normalizedTime - (int)animatorStateInfo.normalizedTime;

        // After the spawn frame isDone is true, so later frames fall through to the end check.
        // With start 0.3 and end 0.6, the shake runs from 30% to 60% of the clip.
        if(!isDone && t >= start)
        {
            (skillManager.FindSkill(Skill.SkillName.HellSword) as Skill_HellSword).ExecuteSkill2();
            cameraShake.enabled = true;
            isDone = true;
            if(audio != null)
                Instantiate(audio, animator.transform.position, Quaternion.identity);
            
        }
        else if(t >= end)
            cameraShake.enabled = false;
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
    {
        animator.GetComponent<EnemyBrain>().Skill = 0;
        animator.SetInteger("Hit", 0);
    }
}
