/*
 * Summon skill: the constructor reads the SummonInfo asset and finds the player by tag. Each
 * ExecuteSkill spawns one monster ahead of or behind the caster on the z axis, switches on its
 * scripts and links it to the player.
 */
using System.Collections.Generic;
using UnityEngine;

public class Skill_Summon : Skill
{
    int maxNumber, amountPerWave;
    float interval, duration;
    float range;
    GameObject monster;
    Transform player;
    public Skill_Summon(SkillInfo skillInfo, Transform caster, int animationIndex, float originalCD) : base(skillInfo, caster, animationIndex, originalCD)
    {
        Initialize();
    }

    /// <summary>
    /// No readiness or cooldown check is made here.
    /// </summary>
    public override void ExecuteSkill()
    {
        // Takes a z offset from 3 to range along the facing, from the caster's z: z 10, offset 4,
        // facing -1 gives 6.
        float posZ = Caster.position.z + Random.Range(3, range) * Caster.forward.z;
        // x is always 0 and y is 0.5 above the caster, so every monster spawns on the world line x
        // = 0.
        Vector3 pos = new Vector3(0.0f, Caster.position.y + 0.5f, posZ);
        Debug.Log(pos);
        GameObject go = GameObject.Instantiate(monster, pos, Quaternion.identity);
        go.transform.position = pos;

        List<MonoBehaviour> mbs = new List<MonoBehaviour>(go.GetComponents<MonoBehaviour>());
        // Enables every MonoBehaviour except SinkDown, which keeps the state the prefab gives it.
        mbs.ForEach(item =>
        {
            if (item != go.GetComponent<SinkDown>())
                item.enabled = true;
        });
        go.GetComponent<EnemyBrain>().player = player;
        go.GetComponent<MeleeAtk>().Initialize();
        RangeAtk rangeAtk = go.GetComponent<RangeAtk>();
        if (rangeAtk != null)
            rangeAtk.Initialize();
    }

    void Initialize()
    {
        maxNumber = (skillInfo as SummonInfo).maxNumber;
        amountPerWave = (skillInfo as SummonInfo).amountPerWave;
        interval = (skillInfo as SummonInfo).interval;
        range = (skillInfo as SummonInfo).range;
        monster = (skillInfo as SummonInfo).monster;

        // Throws if no object tagged Player exists when the skill is built.
        player = GameObject.FindGameObjectWithTag("Player").transform;
    }
}
