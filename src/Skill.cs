/*
 * Abstract base for the skills. It keeps the data asset, caster, cooldown timer and an IsDone
 * flag, and IsSkillReady is true only when the last cast has finished and the cooldown has run
 * out. Subclasses put their effect in ExecuteSkill, and CDCounter is a coroutine that counts the
 * cooldown down in 0.1 s steps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public abstract class Skill
{

    public enum SkillType
    {
        Active,
        Passive
    }
    public enum SkillName
    {
        ShadowDash,
        SpectralDagger,
        IceScatterSphere,
        KnockBack,
        Summon,
        HellFireSlashes,
        HellSword,
        FireMeteor,
        Smash,
        PoisonBreath,
        MirrorAtk
    }

    public float originalCD;
    public int animationIndex; // to track the animation what trigger by this skill
    public SkillInfo skillInfo;
    public SkillName skillName;

    float actualCD; // CD after calculating cdReduction
    float currentCD; // the timer

    Transform caster;
    /// <summary>
    /// Starts true, so a new skill can be cast; casting skills set it false until their effect
    /// ends.
    /// </summary>
    bool isDone = true;

    // Constructor
    public Skill(SkillInfo skillInfo, Transform caster, int animationIndex, float originalCD)
    {
        Caster = caster;
        this.originalCD = skillInfo.originalCD;
        this.animationIndex = animationIndex;
        this.skillInfo = skillInfo;
        // Overwrites the value taken from skillInfo, so the constructor argument is the cooldown
        // that counts.
        this.originalCD = originalCD;
        this.skillName = skillInfo.skillName;
    }

    // All skill execute method is implemented by different skills
    public abstract void ExecuteSkill();

    /// <summary>
    /// Must be run through StartCoroutine on a MonoBehaviour. Example: ActualCD 0.25 goes to 0.15,
    /// then 0.05, then clamps to 0 with no final wait, so it ends about 0.2 s after the start.
    /// </summary>
    public IEnumerator CDCounter()
    {
        CalculateActualCD(0);
        CurrentCD = ActualCD;

        while (CurrentCD > 0)
        {
            CurrentCD -= 0.1f;
            if (CurrentCD <= 0)
            {
                CurrentCD = 0;
                break;
            }
            yield return new WaitForSeconds(0.1f);
        }
    }
    public virtual bool IsSkillReady()
    {
        if (IsDone && CurrentCD <= 0)
            return true;

        return false;
    }
    void CalculateActualCD(float cdReduction)
    {
        // cdReduction is a fraction: 0.2 with originalCD 5 gives 4. CDCounter passes 0, so
        // ActualCD equals originalCD.
        ActualCD = (1 - cdReduction) * originalCD;
    }

    public float ActualCD { get => actualCD; set => actualCD = value; }
    public float CurrentCD { get => currentCD; set => currentCD = value; }
    public Transform Caster
    {
        get { return caster; }
        set { caster = value; }
    }

    public bool IsDone
    {
        get { return isDone; }
        set { isDone = value; }
    }
}
