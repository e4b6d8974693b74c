/*
 * Launches an ice sphere from the cat's attack point along the caster's forward. The sphere's
 * control receives the cat's player transform as its damage source, and its skill data comes from
 * the prefab rather than from this class.
 */
using UnityEngine;

public class Skill_IceScatterSphere : Skill
{
    private CatBehavior catBehaviour;
    private Transform atkPoint;

    public Skill_IceScatterSphere(SkillInfo skillInfo, Transform caster, int animationIndex, float originalCD) : base(skillInfo, caster, animationIndex, originalCD)
    {
        Initialize();
    }

    public void Initialize()
    {
        catBehaviour = Caster.GetComponent<CatBehavior>();
        atkPoint = Caster.GetComponent<CatSkillAtk>().atkPoint;
    }

    public override void ExecuteSkill()
    {
        GameObject ice = Object.Instantiate(skillInfo.skillPS, atkPoint.position, Quaternion.identity);

        IceScatterSphereControl control = ice.GetComponent<IceScatterSphereControl>();
        control.direction = Caster.forward;
        control.caster = catBehaviour.player;
    }
}
