/*
 * An MP-costing skill. When cooldown and MP allow, it spawns the KnockBack effect at the caster,
 * gives the effect the caster and data, restarts the cooldown through SkillManager, and charges
 * MP.
 */
using UnityEngine;

[System.Serializable]
public class Skill_KnockBack : MPConsumeSkill
{
    public Skill_KnockBack(SkillInfo skillInfo, Transform caster, int animationIndex, float originalCD): base(skillInfo, caster, animationIndex, originalCD)
    {
        Initialize();
    }

    public override void ExecuteSkill()
    {
        // When the skill is not ready, the call does nothing.
        if(IsSkillReady())
        {
            IsDone = true;
            GameObject ps = UnityEngine.Object.Instantiate(skillInfo.skillPS, Caster.position, Quaternion.identity);
            ps.GetComponent<KnockBackPS1>().player = Caster;
            ps.GetComponent<KnockBackPS1>().info = (KnockBackInfo)skillInfo;
            Caster.GetComponent<SkillManager>().UpdateSkillCurrentCD(Skill.SkillName.KnockBack);
            ConsumeMP();
        }
    }

    public void Initialize()
    {

    }
}
