/*
 * Asset data for the ice sphere: travel distance and speed, damage radius, seconds between damage
 * ticks, and damage entries.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "SkillInfo_IceScatterSphere", menuName = "SkillInfo/IceScatterSphere")]
public class IceScatterSphereInfo : SkillInfo
{
    public float distance;
    public float speed;
    public float atkRange;
    public float atkRate;
    public List<WeaponProperties.DmgForEachType> dmgList;
}
