/*
 * Spectral dagger skill. When ready, it plays the sound and spawns the dagger prefab passed to the
 * constructor as a child of the caster. It hands that prefab the fly distance, the skill and the
 * follow point, then marks the skill busy, starts the cooldown and spends MP. SpectralDaggerPS1
 * sets IsDone back to true once the daggers launch.
 */
using UnityEngine;

public class Skill_SpectralDagger : MPConsumeSkill
{
    public float FlyDistance { get => flyDistance; set => flyDistance = value; }
    public GameObject SkillObj { get => skillObj; set => skillObj = value; }

    float flyDistance;
    GameObject skillObj;
    public Skill_SpectralDagger(SkillInfo skillInfo, Transform caster, int animationIndex, float originalCD, float flyDistance, GameObject skillObj) : base(skillInfo, caster, animationIndex, originalCD)
    {
        FlyDistance = flyDistance;
        SkillObj = skillObj;
    }

    public override void ExecuteSkill()
    {
        if (IsSkillReady())
        {
            if (skillInfo.audioClip != null)
            {
                GameObject.Instantiate(skillInfo.audioClip, Caster.position, Quaternion.identity);
            }
            Transform centerPoint = Caster.GetComponent<ActionControl>().centerPoint;
            Vector3 pos = centerPoint.position;
            // Shifts the spawn point one unit toward world -z, whichever way the caster faces.
            pos.z--;
            GameObject dagger = GameObject.Instantiate(skillObj, pos, centerPoint.rotation, Caster);
            SpectralDaggerPS1 ps = dagger.GetComponent<SpectralDaggerPS1>();
            ps.flyDistance = flyDistance;
            ps.skill = this;
            ps.FollowTransform = centerPoint;

            IsDone = false;
            // The cooldown starts at cast time here, while ShadowDash starts it in ShadowDashExe.
            Caster.GetComponent<SkillManager>().UpdateSkillCurrentCD(Skill.SkillName.SpectralDagger);

            ConsumeMP();
        }
    }

    public override bool IsSkillReady()
    {
        return base.IsSkillReady();
    }
}
