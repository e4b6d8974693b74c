/*
 * Asset data for KnockBack: the target radius that also ends the push, push strength and damage
 * entries, plus the inherited MP cost.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "SkillInfo_KnockBack", menuName = "SkillInfo/KnockBack")]
public class KnockBackInfo : SkillInfoWithMP
{
    public float atkRange;
    public float pushBackPower;
    public List<WeaponProperties.DmgForEachType> dmgList;
}
