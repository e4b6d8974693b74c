/*
 * Asset data for PoisonBreath: seconds between damage ticks and the damage entries for each tick.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "SkillInfo_PoisonBreath", menuName = "SkillInfo/PoisonBreath")]
public class PoisonBreathInfo : SkillInfo
{
    public float interval;
    public List<WeaponProperties.DmgForEachType> dmgList;
}
