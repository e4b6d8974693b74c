/*
 * Skill data asset for FireMeteor: the meteor's fly speed, its spawn height above the caster, and
 * the damage list applied on a player hit.
 */
using System.Collections.Generic;
using UnityEngine;


[CreateAssetMenu(fileName = "SkillInfo_FireMeteor", menuName = "SkillInfo/FireMeteor")]
public class FireMeteorInfo : SkillInfo
{
    public float flySpeed;
    public float height;
    public List<WeaponProperties.DmgForEachType> dmgList;
}
