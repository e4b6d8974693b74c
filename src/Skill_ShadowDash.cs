/*
 * Skill object for the shadow dash. ExecuteSkill checks readiness, plays the sound, marks the
 * skill busy and attaches a ShadowDashExe to the caster, which does the motion, starts the
 * cooldown and sets IsDone back to true. It also holds the start position, direction and asset
 * values that ShadowDashExe reads.
 */
using System;
using UnityEngine;

[Serializable]
public class Skill_ShadowDash : MPConsumeSkill
{

    public float dashDistance, dashSpeed, spawnShadowOffset;
    Vector3 oldPos, oldDirection;
    GameObject skillObj;

    // 有參數建構子創建物件時讓他創建完就能用，不需要再設定變數
    public Skill_ShadowDash(SkillInfo skillInfo, Transform caster, int animationIndex, float originalCD) : base(skillInfo, caster, animationIndex, originalCD)
    {
        Initialize();
    }

    public override void ExecuteSkill()
    {
        if (IsSkillReady())
        {
            if (skillInfo.audioClip != null)
            {
                GameObject.Instantiate(skillInfo.audioClip, Caster.position, Quaternion.identity);
            }

            IsDone = false;
            // Only one dash runs at a time, since IsDone stays false until ShadowDashExe finishes;
            // the cooldown is started by ShadowDashExe.Start, not here.
            Caster.gameObject.AddComponent<ShadowDashExe>().shadowDash = this;
            ConsumeMP();
        }
    }

    /// <summary>
    /// skillInfo must be a ShadowDashInfo; any other type makes the casts null and throws.
    /// </summary>
    public void Initialize()
    {
        OldPos = Caster.position;
        OldDirection = Caster.forward;
        dashDistance = (skillInfo as ShadowDashInfo).dashDistance;
        dashSpeed = (skillInfo as ShadowDashInfo).dashSpeed;
        spawnShadowOffset = (skillInfo as ShadowDashInfo).spawnShadowOffset;
    }



    public Vector3 OldPos
    {
        get { return oldPos; }
        set { oldPos = value; }
    }
    public Vector3 OldDirection
    {
        get { return oldDirection; }
        set { oldDirection = value; }
    }

    public GameObject SkillObj { get => skillObj; set => skillObj = value; }
}
