/*
 * Maps presses of Skill1 to Skill3 onto the first three entries of SkillManager's skills, gated by
 * character level and by each skill's readiness. Input is checked only while the Hit animator
 * parameter is 0. The buttons are tested in order, and at most one skill starts per frame.
 */
using UnityEngine;

public class SkillAtk : MonoBehaviour
{
    private Animator anim;
    private SkillManager skillManager;
    private ActionControl action;
    private CharacterProperties stat;

    private void Awake()
    {
        anim = GetComponent<Animator>();
        skillManager = GetComponent<SkillManager>();
        action = GetComponent<ActionControl>();
        stat = GetComponent<CharacterProperties>();
    }

    // Update is called once per frame
    void Update()
    {
        // Hit 0 means no hit reaction is playing, so skills cannot start during one.
        if (action.anim.GetInteger("Hit") == 0)
        {
            //Shadow Dash
            if (Input.GetButtonDown("Skill1") && stat.CurrentLevel >= 1 && (skillManager.skills[0] as Skill_ShadowDash).IsSkillReady())
            {
                action.ResetStatus();
                // Shadow Dash sets its animation and also executes right away.
                action.SetSkill(1);
                (skillManager.skills[0] as Skill_ShadowDash).ExecuteSkill();
            }
            //Spectral Dagger
            else if (Input.GetButtonDown("Skill2") && stat.CurrentLevel >= 3 && (skillManager.skills[1] as Skill_SpectralDagger).IsSkillReady())
            {
                // On the ground, Spectral Dagger only starts its animation; in the air it executes
                // directly, with no animation change.
                if (action.grounded)
                {
                    action.ResetStatus();
                    action.SetSkill(2);
                }
                else
                    (skillManager.skills[1] as Skill_SpectralDagger).ExecuteSkill();
            }
            //Knock Back
            else if (Input.GetButtonDown("Skill3") && stat.CurrentLevel >= 2 && (skillManager.skills[2] as Skill_KnockBack).IsSkillReady())
            {
                // Knock Back works only on the ground; in the air, the press does nothing.
                if (action.grounded)
                {
                    action.ResetStatus();
                    action.SetSkill(3);
                }
            }
        }
    }
}
