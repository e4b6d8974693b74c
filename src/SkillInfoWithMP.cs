/*
 * Extends the skill data with an mpCost field; ShadowDashInfo and SpectralDaggerInfo derive from
 * it.
 */
using UnityEngine;

public class SkillInfoWithMP : SkillInfo
{
    public float mpCost;
}
