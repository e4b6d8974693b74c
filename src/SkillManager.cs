/*
 * Builds runtime Skill objects from the inspector's SkillInfo list during Awake, and looks them up
 * by SkillName for cooldown queries. InitializeSkills maps each entry's skillName to its concrete
 * Skill subclass and passes the owner transform, a 1-based index and the entry's originalCD.
 * Lookups return the first match, or null if there is none, so the cooldown methods throw for a
 * skill that is not configured. Cooldown counting runs as a coroutine on this component.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkillManager : MonoBehaviour
{
    public List<SkillInfo> skillInfoList;
    /// <summary>
    /// Filled in Awake; SkillAtk reads it by position, so the order of skillInfoList matters.
    /// </summary>
    public List<Skill> skills;

    private void Awake()
    {
        InitializeSkills();
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    public void UpdateSkillCurrentCD(Skill.SkillName skillName)
    {
        // The skill's CDCounter runs as a coroutine on this component, because Skill objects are
        // created with new; deactivating this object stops the counter.
        StartCoroutine(FindSkill(skillName).CDCounter());
    }

    public SkillInfo FindSkillInfo(Skill.SkillName skillName)
    {
        // List.Find returns null when no entry matches.
        return skillInfoList.Find(item => item.skillName == skillName);
    }

    public Skill FindSkill(Skill.SkillName skillName)
    {
        return skills.Find(item => item.skillName == skillName);
    }

    public float CurrentCDSkill(Skill.SkillName skillName)
    {
        return FindSkill(skillName).CurrentCD;
    }

    public float ActualCDSkill(Skill.SkillName skillName)
    {
        return FindSkill(skillName).ActualCD;
    }

    private void InitializeSkills()
    {
        // index rises once per entry, including entries with an unhandled name, so each skill gets
        // its 1-based position in skillInfoList; for example, the third entry gets 3 even if the
        // second was skipped.
        int index = 1;
        skills = new List<Skill>();

        skillInfoList.ForEach(item =>
        {
            switch (item.skillName)
            {
                case Skill.SkillName.ShadowDash:
                    {
                        Skill_ShadowDash shadow = new Skill_ShadowDash(item, transform, index, item.originalCD);
                        skills.Add(shadow);
                        break;
                    }
                case Skill.SkillName.SpectralDagger:
                    {
                        // Spectral Dagger needs a SpectralDaggerInfo for flyDistance; with any
                        // other SkillInfo the as cast gives null and reading flyDistance throws.
                        Skill_SpectralDagger spectral = new Skill_SpectralDagger(item, transform, index, item.originalCD, (item as SpectralDaggerInfo).flyDistance, item.skillPS);
                        skills.Add(spectral);
                        break;
                    }
                case Skill.SkillName.IceScatterSphere:
                    {
                        Skill_IceScatterSphere iceSphere = new Skill_IceScatterSphere(item, transform, index, item.originalCD);
                        skills.Add(iceSphere);
                        break;
                    }
                case Skill.SkillName.KnockBack:
                    {
                        Skill_KnockBack knockBack = new Skill_KnockBack(item, transform, index, item.originalCD);
                        skills.Add(knockBack);
                        break;
                    }
                case Skill.SkillName.Summon:
                    {
                        Skill_Summon summon = new Skill_Summon(item, transform, index, item.originalCD);
                        skills.Add(summon);
                        break;
                    }
                case Skill.SkillName.HellFireSlashes:
                    {
                        Skill_HellFireSlashes fireSlash = new Skill_HellFireSlashes(item, transform, index, item.originalCD);
                        skills.Add(fireSlash);
                        break;
                    }
                case Skill.SkillName.HellSword:
                    {
                        Skill_HellSword hellSword = new Skill_HellSword(item, transform, index, item.originalCD);
                        skills.Add(hellSword);
                        break;
                    }
                case Skill.SkillName.FireMeteor:
                    {
                        Skill_FireMeteor fireMeteor = new Skill_FireMeteor(item, transform, index, item.originalCD);
                        skills.Add(fireMeteor);
                        break;
                    }
                case Skill.SkillName.Smash:
                    {
                        Skill_Smash smash = new Skill_Smash(item, transform, index, item.originalCD);
                        skills.Add(smash);
                        break;
                    }
                case Skill.SkillName.PoisonBreath:
                    {
                        Skill_PoisonBreath poisonBreath = new Skill_PoisonBreath(item, transform, index, item.originalCD);
                        skills.Add(poisonBreath);
                        break;
                    }
                case Skill.SkillName.MirrorAtk:
                    {
                        Skill_MirrorAtk mirrorAtk = new Skill_MirrorAtk(item, transform, index, item.originalCD);
                        skills.Add(mirrorAtk);
                        break;
                    }
                // An unhandled name adds no skill, so skills can be shorter than skillInfoList and
                // later entries move down a position.
                default:
                    break;
            }
            index++;
        });
    }
}
