/*
 * Switches a poison breath on and off inside an animation state. On entry it finds the breath
 * object under the head bone and caches its particle emission, collider and PoisonBreathControl.
 * At start it enables all three and runs the PoisonBreath skill, which sets the control's caster,
 * player and data. At end it turns them off and clears the control's hit flag.
 */
using UnityEngine;

public class PoisonBreathBehaviour : StateMachineBehaviour
{
    public float start;
    public float end;
    
    private SkillManager skillManager;
    private bool isDone;
    private Transform poison;
    private ParticleSystem ps;
    private ParticleSystem.EmissionModule emission;
    private BoxCollider boxCollider;
    private PoisonBreathControl poisonBreathControl;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
    {
        skillManager = animator.GetComponent<SkillManager>();
        // Skill_PoisonBreath.ExecuteSkill uses the same path, so both must match the rig.
        poison = animator.transform.Find("Hips/Spine/Spine1/Spine2/Neck/Head/PoisonPoint/PoisonBreath");
        ps = poison.GetComponent<ParticleSystem>();
        // EmissionModule is a handle to the particle system, so setting enabled on this copy
        // changes the live system.
        emission = ps.emission;
        boxCollider = poison.GetComponent<BoxCollider>();
        poisonBreathControl = poison.GetComponent<PoisonBreathControl>();
        isDone = false;
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
    {
        float t = animatorStateInfo.normalizedTime - (int)animatorStateInfo.normalizedTime;

        if(!isDone && t >= start)
        {
            boxCollider.enabled = true;
            emission.enabled = true;
            poisonBreathControl.enabled = true;
            skillManager.FindSkill(Skill.SkillName.PoisonBreath).ExecuteSkill();
            isDone = true;
        }
        else if(t >= end)
        {
            // The emission state doubles as an "already stopped" flag, so the shutdown runs once
            // rather than on every frame after end.
            if(emission.enabled)
            {
                emission.enabled = false;
                boxCollider.enabled = false;
                poisonBreathControl.enabled = false;
                // Clearing hit means the next breath starts without a hit carried over from this
                // one.
                poisonBreathControl.hit = false;
            }
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
    {
        animator.GetComponent<EnemyBrain>().Skill = 0;
        animator.SetInteger("Hit", 0);
    }
}
