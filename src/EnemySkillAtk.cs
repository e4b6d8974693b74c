/*
 * Lets an enemy sometimes use one of its SkillManager skills instead of a normal attack. In Start
 * the per-skill settings are rebuilt in the order of skillManager.skills, so one index names the
 * same skill in both lists. A coroutine started from OnEnable wakes at random intervals between
 * minUpdateRate and maxUpdateRate. When the player is within skillRange, it rolls skillAtkChance,
 * picks a skill at random and rolls that skill's own chance. A winning skill either runs at once
 * through ExecuteSkill or is handed to the brain's Skill value for an animation to play.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemySkillAtk : MonoBehaviour
{
    #region Serizable classes
    /// <summary>
    /// Inspector settings for one skill, matched to SkillManager entries by skillName; chance is a
    /// percentage from 0 to 100.
    /// </summary>
    [System.Serializable]
    public class EnemySkillChance
    {
        public Skill.SkillName skillName;
        public float chance;
        public bool requireAnimation;
    }
    #endregion

    public float minUpdateRate;
    public float maxUpdateRate;
    public float skillRange;
    public float skillAtkChance;

    public List<EnemySkillChance> enemySkillChanceList;

    private EnemyBrain brain;
    private SkillManager skillManager;
    private MeleeAtk meleeAtk;
    private RangeAtk rangeAtk;
    private float updateRate;

    private void Awake()
    {
        brain = GetComponent<EnemyBrain>();
        skillManager = GetComponent<SkillManager>();

        meleeAtk = GetComponent<MeleeAtk>();
        rangeAtk = GetComponent<RangeAtk>();
    }

    private void Start()
    {
        SortSkillChanceList();
    }

    //determine which skill to evoke
    private IEnumerator SlowUpdate()
    {
        // The loop ends once this script is disabled, as at death.
        while (enabled)
        {
            // When MeleeAtk is present only its range check is used; RangeAtk is consulted only on
            // enemies without it.
            if (meleeAtk != null)
            {
                // Both rolls must pass: with skillAtkChance 20 and the picked skill's chance 50, a
                // check in range ends in that skill 10 percent of the time. Because the test is
                // <=, a chance of 100 always passes.
                if (meleeAtk.playerInAttackRange(skillRange) && Random.Range(0f, 100f) <= skillAtkChance)
                {
                    int skillIndex = Random.Range(0, enemySkillChanceList.Count);
                    if(Random.Range(0f, 100f) <= enemySkillChanceList[skillIndex].chance)
                    {
                        // Clearing the status and Attack cancels a pending normal attack before
                        // the skill starts.
                        brain.resetStatus();
                        brain.Attack = 0;
                        // Without an animation the skill runs at once; otherwise Skill gets the
                        // index plus one, because zero means no skill, so index 2 becomes Skill 3.
                        if (!enemySkillChanceList[skillIndex].requireAnimation)
                            skillManager.skills[skillIndex].ExecuteSkill();
                        else
                            brain.Skill = skillIndex+1;
                    }
                }
            }
            else if(rangeAtk != null)
            {
                if (rangeAtk.playerInAttackRange(skillRange) && Random.Range(0f, 100f) <= skillAtkChance)
                {
                    // In this branch the brain is reset before the per-skill roll, so a failed
                    // roll still cancels the current attack.
                    brain.resetStatus();
                    brain.Attack = 0;
                    int skillIndex = Random.Range(0, enemySkillChanceList.Count);
                    if (Random.Range(0f, 100f) <= enemySkillChanceList[skillIndex].chance)
                    {
                        if (!enemySkillChanceList[skillIndex].requireAnimation)
                            skillManager.skills[skillIndex].ExecuteSkill();
                        else
                            brain.Skill = skillIndex + 1;
                    }
                }
            }

            yield return new WaitForSeconds(Random.Range(minUpdateRate, maxUpdateRate));
        }
    }
    /// <summary>
    /// Rebuilds enemySkillChanceList to mirror skillManager.skills one for one, copying chance and
    /// requireAnimation from the entry with the same skillName (the first such entry if several
    /// share it); afterwards index i in either list names the same skill.
    /// </summary>
    private void SortSkillChanceList()
    {
        List<EnemySkillChance> enemySkillChances = new List<EnemySkillChance>();

        
        skillManager.skills.ForEach(item => enemySkillChances.Add(new EnemySkillChance()
            { skillName = item.skillName}
            ));

        enemySkillChances.ForEach(item =>
        {
            EnemySkillChance enemySkill = enemySkillChanceList.Find(item2 => item2.skillName == item.skillName);
            item.chance = enemySkill.chance;
            item.requireAnimation = enemySkill.requireAnimation;
        });

        //sync data
        enemySkillChanceList.Clear();
        enemySkillChanceList.AddRange(enemySkillChances);
        
    }

    /// <summary>
    /// OnEnable fetches components again and restarts the loop, stopping the old one so that
    /// re-enabling never runs two.
    /// </summary>
    private void OnEnable()
    {
        StopAllCoroutines();
        brain = GetComponent<EnemyBrain>();
        skillManager = GetComponent<SkillManager>();
        meleeAtk = GetComponent<MeleeAtk>();
        rangeAtk = GetComponent<RangeAtk>();
        StartCoroutine(SlowUpdate());
    }
}
