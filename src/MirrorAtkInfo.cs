/*
 * Skill data asset for MirrorAtk. range sets both where the effect spawns and how far the hit
 * reaches; dmgList is the damage applied.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "SkillInfo_MirrorAtk", menuName = "SkillInfo/MirrorAtk")]
public class MirrorAtkInfo : SkillInfo
{
    public float range;
    public List<WeaponProperties.DmgForEachType> dmgList;
}
