/*
 * Implements MirrorAtk in two calls. ExecuteSkill places the effect range units in front of the
 * caster, facing back at it, and hands over the caster. ExecuteSkill1 deals the hit. The player
 * and its components are fetched once in the constructor through EnemyBrain, so the player must
 * already be set when the skill is built.
 */
using UnityEngine;

public class Skill_MirrorAtk : Skill
{
    private Transform player;
    private CharacterProperties playerStat;
    private Health playerHP;
    private ActionControl playerAction;
    private SoundManager sound;
    float range;

    public Skill_MirrorAtk(SkillInfo skillInfo, Transform caster, int animationIndex, float originalCD) :
        base(skillInfo, caster, animationIndex, originalCD)
    {
        Initialize();
    }

    private void Initialize()
    {
        range = (skillInfo as MirrorAtkInfo).range;
        player = Caster.GetComponent<EnemyBrain>().player;
        playerStat = player.GetComponent<CharacterProperties>();
        playerHP = player.GetComponent<Health>();
        playerAction = player.GetComponent<ActionControl>();
        sound = player.GetComponent<SoundManager>();
    }

    public override void ExecuteSkill()
    {
        // The same range value places the effect and bounds the hit check.
        Vector3 position = Caster.position + Caster.forward * range;

        GameObject go = GameObject.Instantiate(skillInfo.skillPS, position, Quaternion.LookRotation(-Caster.forward));
        go.GetComponent<MirrorAtkPS1>().caster = Caster;
    }

    public void ExecuteSkill1()
    {
        dealDmg();
    }
    
    private void dealDmg()
    {
        // A dot product above 0 means the player is less than 90 degrees from the caster's facing.
        // A player directly behind gives -1 and no hit; a player 45 degrees off to the side gives
        // about 0.71 and is hit if within range.
        if (Vector3.Distance(player.position, Caster.position) <= range && Vector3.Dot(Caster.forward, (player.position - Caster.position).normalized) > 0)
        {
            float dmg = playerStat.CalculateDmgWillTake(Caster.transform, null, Vector3.zero, (skillInfo as MirrorAtkInfo).dmgList);
            playerHP.SetCurrentValue(dmg);
            playerAction.SetHitReaction(float.MaxValue);
            sound.PlaySound(player.GetComponent<SoundManager>().GetRandomGotHitSound());
        }  
    }
}
