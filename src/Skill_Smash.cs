/*
 * Enemy Smash skill aimed at the player. The constructor caches the player, taken from the
 * caster's EnemyBrain, and its components. ExecuteSkill hurts the player if close enough and
 * spawns the effect prefab. PushBack, started by SkillSmashBehavior, pushes the player away along
 * z until out of range.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class Skill_Smash : Skill
{
    float range;
    Transform player;
    CharacterProperties playerStat;
    Health playerHP;
    ActionControl playerAction;
    SoundManager sound;

    public Skill_Smash(SkillInfo skillInfo, Transform caster, int animationIndex, float originalCD) : base(skillInfo, caster, animationIndex, originalCD)
    {
        Initialize();
    }

    void Initialize()
    {
        range = (skillInfo as SmashInfo).range;
        // EnemyBrain.player must be set before the skill is built, and that player stays fixed for
        // the skill's life.
        player = Caster.GetComponent<EnemyBrain>().player;
        playerStat = player.GetComponent<CharacterProperties>();
        playerHP = player.GetComponent<Health>();
        playerAction = player.GetComponent<ActionControl>();
        sound = player.GetComponent<SoundManager>();
    }

    /// <summary>
    /// Has no IsSkillReady check and runs whenever it is called.
    /// </summary>
    public override void ExecuteSkill()
    {
        dealDmg();

        GameObject ps = GameObject.Instantiate(skillInfo.skillPS, Caster.position, Quaternion.identity);
        SmashPS1 smash = ps.GetComponent<SmashPS1>();
        smash.interval = (skillInfo as SmashInfo).interval;
        smash.caster = Caster;
    }

    void dealDmg()
    {
        float distance = Vector3.Distance(player.position, Caster.transform.position);
        // The check is strict: a player exactly at range is not hit.
        if (distance < range)
        {
            float dmg = playerStat.CalculateDmgWillTake(Caster.transform, null, Vector3.zero, (skillInfo as SmashInfo).dmgList);
            playerHP.SetCurrentValue(dmg);
            playerAction.SetHitReaction(float.MaxValue);
            sound.PlaySound(player.GetComponent<SoundManager>().GetRandomGotHitSound());
        }
    }

    public IEnumerator PushBack()
    {
        Rigidbody itemRb = player.GetComponent<Rigidbody>();
        Vector3 pushBackDirection;

        // Only world z decides the push: player z 3 and caster z 5 give -forward, and equal z
        // gives +forward.
        if (itemRb.transform.position.z < Caster.position.z)
            pushBackDirection = -Vector3.forward;
        else
            pushBackDirection = Vector3.forward;

        while (itemRb != null)
        {
            // Adds pushbackPower times deltaTime as a velocity change every frame. The loop ends
            // once the player is at least range away or the Rigidbody is destroyed.
            itemRb.AddForce((skillInfo as SmashInfo).pushbackPower * Time.deltaTime * pushBackDirection, ForceMode.VelocityChange);

            if (Vector3.Distance(itemRb.position, Caster.position) >= range)
                yield break;

            yield return new WaitForEndOfFrame();
        }
    }
}
