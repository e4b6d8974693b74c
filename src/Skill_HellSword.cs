/*
 * A two-stage skill. ExecuteSkill places a target indicator under the player, starts a body effect
 * that emits from the caster's skinned mesh, and sets the indicator to follow the player.
 * ExecuteSkill2 raises a sword from below the indicator's final position and configures it.
 * HellSwordBehaviour1 and HellSwordBehavour2 call these two methods in that order.
 */
using UnityEngine;

public class Skill_HellSword : Skill
{
    private Vector3 spawnPos;
    private SkinnedMeshRenderer mesh;
    /// <summary>
    /// Public so HellSwordBehavour2 can stop the indicator from following. ExecuteSkill2 sets it to
    /// null, so each ExecuteSkill2 needs a fresh ExecuteSkill first.
    /// </summary>
    public GameObject target;

    public Skill_HellSword(SkillInfo skillInfo, Transform caster, int animationIndex, float originalCD) : base(skillInfo, caster, animationIndex, originalCD)
    {
        // The first SkinnedMeshRenderer under the caster, cached once for use as the body effect's
        // emission shape.
        mesh = caster.GetComponentInChildren<SkinnedMeshRenderer>();
    }

    public override void ExecuteSkill()
    {
        EnemyBrain casterBrain = Caster.GetComponent<EnemyBrain>();
        
        spawnPos = casterBrain.player.position;
        // The 0.1 offset matches HellSwordCircleControl, so the indicator does not jump when it
        // starts following.
        spawnPos.y = Caster.position.y + 0.1f;
        target = UnityEngine.Object.Instantiate((skillInfo as HellSwordInfo).targetIndicatorPS, spawnPos, Quaternion.identity);

        GameObject ps = UnityEngine.Object.Instantiate((skillInfo as HellSwordInfo).bodyPS, Caster.GetComponent<EnemyBrain>().centerPoint.position, Quaternion.identity);
        ParticleSystem psPS = ps.GetComponent<ParticleSystem>();
        ParticleSystem.ShapeModule psShape = psPS.shape;
        psShape.skinnedMeshRenderer = mesh;

        HellSwordCircleControl circle = target.GetComponent<HellSwordCircleControl>();
        circle.player = casterBrain.player;
        circle.caster = Caster;
    }

    public void ExecuteSkill2()
    {
        spawnPos = target.transform.position;
        // swordYPos lowers the spawn point below the indicator; HellSwordControl measures
        // swordMaxHeight from this point.
        spawnPos.y -= (skillInfo as HellSwordInfo).swordYPos;
        GameObject sword = UnityEngine.Object.Instantiate((skillInfo as HellSwordInfo).sword, spawnPos, Quaternion.Euler(0, 90, 0));
        HellSwordControl swordControl = sword.GetComponent<HellSwordControl>();
        swordControl.swordFlySpeed = (skillInfo as HellSwordInfo).swordFlySpeed;
        swordControl.swordMaxHeight = (skillInfo as HellSwordInfo).swordMaxHeight;
        swordControl.caster = Caster;
        swordControl.skillInfo = skillInfo as HellSwordInfo;

        target = null;
    }
}
