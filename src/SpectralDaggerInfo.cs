/*
 * Spectral dagger asset data: how far the daggers fly and the damage each hit deals.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "SkillInfo_SpectralDagger", menuName = "SkillInfo/SpectralDagger")]
public class SpectralDaggerInfo : SkillInfoWithMP
{
    public float flyDistance;
    public List<WeaponProperties.DmgForEachType> dmgList;
}
