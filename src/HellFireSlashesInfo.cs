/*
 * Asset data for the slash projectile: damage entries, travel range, flight speed, and the prefab
 * that Skill_HellFireSlashes spawns.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "SkillInfo_HellFireSlashes", menuName = "SkillInfo/HellFireSlashes")]
public class HellFireSlashesInfo : SkillInfo
{
    public List<WeaponProperties.DmgForEachType> dmgList;
    public float range;
    public float flySpeed;
    public GameObject slash;
}
