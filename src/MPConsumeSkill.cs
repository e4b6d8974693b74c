/*
 * Base class for skills that cost MP. The cost is read from a SkillInfoWithMP and scaled by a
 * reduction fraction. IsSkillReady checks it against the caster's Energy, and ConsumeMP charges
 * it.
 */
using UnityEngine;

[System.Serializable]
public abstract class MPConsumeSkill : Skill
{
    public float originalMPCost;
    private float mpCost;

    public MPConsumeSkill(SkillInfo skillInfo, Transform caster, int animationIndex, float originalCD) : base(skillInfo, caster, animationIndex, originalCD)
    {
        // skillInfo must be a SkillInfoWithMP; otherwise the as-cast yields null here.
        originalMPCost = (skillInfo as SkillInfoWithMP).mpCost;
        CalculateActualMPCost(0);
    }

    public override bool IsSkillReady()
    {
        Energy casterMP = Caster.GetComponent<Energy>();
        return base.IsSkillReady() && mpCost <= casterMP.CurrentValue;
    }

    protected void ConsumeMP()
    {
        Caster.GetComponent<Energy>().SetCurrentValue(mpCost);
    }

    protected void CalculateActualMPCost(float mpReduction)
    {
        // mpReduction is a fraction: 0.25 on a cost of 40 gives 30.
        MpCost = (1 - mpReduction) * originalMPCost;
    }

    public float MpCost
    {
        get { return mpCost;}
        set { mpCost = value;}
    }
}
