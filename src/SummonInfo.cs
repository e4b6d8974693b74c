/*
 * Summon asset data: count limits, wave timing, spawn distance and the monster prefab that
 * Skill_Summon spawns.
 */
using UnityEngine;


[CreateAssetMenu(fileName = "SkillInfo_Summon", menuName = "SkillInfo/Summon")]
public class SummonInfo : SkillInfo
{
    public int maxNumber;
    public int amountPerWave;
    public float interval;
    public float range;
    public GameObject monster;

}
