/*
 * Spawns one slash projectile from the caster's center point, moving along the caster's forward,
 * and hands it the caster, direction and skill data. HellFireSlahesBehaviour calls ExecuteSkill
 * once for each timed slash.
 */
using UnityEngine;

public class Skill_HellFireSlashes : Skill
{
    private GameObject slash;

    public Skill_HellFireSlashes(SkillInfo skillInfo, Transform caster, int animationIndex, float originalCD) : base(skillInfo, caster, animationIndex, originalCD)
    {
        Initialize();
    }

    public override void ExecuteSkill()
    {
        GameObject ps = UnityEngine.Object.Instantiate(slash, Caster.GetComponent<EnemyBrain>().centerPoint.position, Quaternion.identity);
        // The yaw comes from forward.z: facing +z gives -90 degrees, and facing -z gives 90.
        ps.transform.rotation = Quaternion.Euler(0, Caster.forward.z * -90, 0);

        HellFireSlashesPS1 psControl = ps.GetComponent<HellFireSlashesPS1>();
        psControl.caster = Caster;
        psControl.direction = Caster.forward;
        psControl.skillInfo = skillInfo as HellFireSlashesInfo;
    }

    private void Initialize()
    {
        slash = (skillInfo as HellFireSlashesInfo).slash;
    }
}
