/*
 * Shadow dash asset data: distance, speed and afterimage spacing read by Skill_ShadowDash, plus
 * the hit radius and damage list used during the dash.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "SkillInfo_ShadowDash", menuName = "SkillInfo/ShadowDash")]
public class ShadowDashInfo : SkillInfoWithMP
{
    public float dashDistance, dashSpeed, spawnShadowOffset, atkRange;
    public List<WeaponProperties.DmgForEachType> dmgList;

}
