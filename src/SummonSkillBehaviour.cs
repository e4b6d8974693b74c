using UnityEngine;

public class SummonSkillBehaviour : StateMachineBehaviour
{
    private int skillIndex;
    private SkillManager skillManager;
    private float timer;
    private SummonInfo skillInfo;
    private EnemyBrain brain;
    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    public override void OnStateEnter(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
    {
        skillIndex = animator.GetInteger("Skill");
        skillManager = animator.GetComponent<SkillManager>();
        // The Skill integer is 1-based, so Skill 1 reads skills[0]; a value of 0 here would index
        // out of range.
        skillInfo = skillManager.skills[skillIndex - 1].skillInfo as SummonInfo;
        brain = animator.GetComponent<EnemyBrain>();
        timer = 0;
    }

    // OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
    {
        timer += Time.deltaTime;
        // Summons repeat every interval seconds while the state stays active; with interval 2 and
        // a 5 second state, two summons fire.
        if (timer >= skillInfo.interval)
        {
            (skillManager.skills[skillIndex - 1] as Skill_Summon).ExecuteSkill();

            timer = 0;
        }


    }

    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    override public void OnStateExit(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
    {
        // Clearing Skill on exit lets the brain pick a new skill, and resetting Hit drops any hit
        // queued during the summon.
        brain.Skill = 0;
        animator.SetInteger("Hit", 0);
    }
}
