/*
 * Smash asset data: hit and push radius, delay between effect waves, damage list and push
 * strength.
 */
using System.Collections.Generic;
using UnityEngine;
[CreateAssetMenu(fileName = "SkillInfo_Smash", menuName = "SkillInfo/Smash")]
public class SmashInfo : SkillInfo
{
    public float range;
    public float interval;
    public List<WeaponProperties.DmgForEachType> dmgList;
    public float pushbackPower;

}
