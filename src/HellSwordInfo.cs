/*
 * Asset data for HellSword: damage entries, the indicator and body effect prefabs, the sword
 * prefab, how far below the indicator the sword spawns, and its speed and rise height.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "SkillInfo_HellSword", menuName = "SkillInfo/HellSword")]
public class HellSwordInfo : SkillInfo
{
    public List<WeaponProperties.DmgForEachType> dmgList;
    public GameObject targetIndicatorPS;
    public GameObject bodyPS;
    public GameObject sword;
    public float swordYPos;
    public float swordFlySpeed;
    public float swordMaxHeight;
}
