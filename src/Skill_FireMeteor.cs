/*
 * Spawns the meteor prefab height units above the caster, rotated so its forward points from the
 * player toward the spawn point. It passes the fly speed, the skill data and the caster to
 * MeteorPS1, which moves along negative forward toward the player. The skill's audio object is
 * spawned at the caster if one is set.
 */
using UnityEngine;

public class Skill_FireMeteor : Skill
{
    public Skill_FireMeteor(SkillInfo skillInfo, Transform caster, int animationIndex, float originalCD) :
        base(skillInfo, caster, animationIndex, originalCD)
    { }

    public override void ExecuteSkill()
    {
        Transform player = Caster.GetComponent<EnemyBrain>().player;
        Vector3 spawnPos = new Vector3(Caster.position.x, Caster.position.y + (skillInfo as FireMeteorInfo).height, Caster.position.z);
        // For example, with the caster at (0,0,5), height 10 and the player at the origin, the
        // spawn is (0,10,5) and forward points along (0,10,5) away from the player.
        Quaternion rotation = Quaternion.LookRotation(Vector3.Normalize(spawnPos - player.position));
        GameObject go = Object.Instantiate((skillInfo as FireMeteorInfo).skillPS, spawnPos, rotation);
        MeteorPS1 meteor = go.GetComponent<MeteorPS1>();
        meteor.flySpeed = (skillInfo as FireMeteorInfo).flySpeed;
        meteor.skillInfo = (skillInfo as FireMeteorInfo);
        meteor.caster = Caster;

        if (skillInfo.audioClip != null)
            Object.Instantiate(skillInfo.audioClip, Caster.position, Quaternion.identity);
    }
}
