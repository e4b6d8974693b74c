/*
 * Connects the caster's breath object to its PoisonBreathControl, while PoisonBreathBehaviour does
 * the switching on and off. Initialize reads the player from the caster's EnemyBrain once, at
 * construction, so it must already be set by then.
 */
using UnityEngine;

public class Skill_PoisonBreath : Skill
{
    private Transform player;
    private CharacterProperties playerStat;
    private Health playerHP;
    private SoundManager sound;

    public Skill_PoisonBreath(SkillInfo skillInfo, Transform caster, int animationIndex, float originalCD) : base(skillInfo, caster, animationIndex, originalCD)
    {
        Initialize();
    }

    private void Initialize()
    {
        player = Caster.GetComponent<EnemyBrain>().player;
        playerStat = player.GetComponent<CharacterProperties>();
        playerHP = player.GetComponent<Health>();
        sound = player.GetComponent<SoundManager>();
    }

    public override void ExecuteSkill()
    {
        // Uses the same rig path as PoisonBreathBehaviour, so both find the same breath object.
        Transform poison = Caster.Find("Hips/Spine/Spine1/Spine2/Neck/Head/PoisonPoint/PoisonBreath");
        PoisonBreathControl poisonBreathControl = poison.GetComponent<PoisonBreathControl>();
        poisonBreathControl.caster = Caster;
        poisonBreathControl.player = player;
        poisonBreathControl.skillInfo = skillInfo as PoisonBreathInfo;
    }
}
