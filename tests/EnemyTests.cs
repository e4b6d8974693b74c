using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Xunit;

public class EnemyTests
{
    public EnemyTests() { Host.Reset(); }

    /// <summary>A prefab template that copies come out active from: an active object under an inactive holder.</summary>
    static GameObject Template(string name, string tag = "Untagged")
    {
        GameObject template = World.Child(World.Prefab("Prefabs"), name);
        template.tag = tag;
        return template;
    }

    /// <summary>The World enemy with more parts added before it wakes again.</summary>
    static GameObject Enemy(Vector3 position, Action<GameObject> build)
    {
        GameObject enemy = World.Enemy(position);
        enemy.SetActive(false);
        build(enemy);
        enemy.SetActive(true);
        return enemy;
    }

    static EnemyMovement Movement(GameObject enemy)
    {
        EnemyMovement movement = enemy.AddComponent<EnemyMovement>();
        movement.canRun = true;
        movement.startChaseRange = 8;
        movement.chaseRange = 10;
        movement.patrolRange = 3;
        movement.minUpdateRate = movement.maxUpdateRate = 0.1f;
        return movement;
    }

    static MeleeAtk Melee(GameObject enemy, float attackRange)
    {
        MeleeAtk melee = enemy.AddComponent<MeleeAtk>();
        melee.minUpdateRate = melee.maxUpdateRate = 0.1f;
        melee.attackRange = attackRange;
        melee.maxAttack = 1;
        melee.pushbackAnims = new List<int> { 1 };
        melee.pushBackPower = 50;
        melee.pushbackRange = 4;
        return melee;
    }

    static List<WeaponProperties.DmgForEachType> Damage(float percent)
    {
        return new List<WeaponProperties.DmgForEachType> { new WeaponProperties.DmgForEachType { type = ItemProperties.ElementType.Physical, damage = percent } };
    }

    static T Info<T>(Skill.SkillName name, GameObject effect) where T : SkillInfo
    {
        T info = ScriptableObject.CreateInstance<T>();
        info.skillName = name;
        info.skillPS = effect;
        return info;
    }

    static int Count(string tag) { return GameObject.FindGameObjectsWithTag(tag).Length; }

    [Fact]
    public void EnemyChasesThePlayerAndHitsItInMelee()
    {
        GameObject player = World.Player(Vector3.zero);
        Health playerHP = player.GetComponent<Health>();
        player.GetComponent<ActionControl>().hitReactionMissingHP = 1;
        player.GetComponent<CharacterProperties>().CritChance = 0;
        GameObject enemy = Enemy(new Vector3(0, 0, -6), go => { Movement(go); Melee(go, 2); });
        EnemyBrain brain = enemy.GetComponent<EnemyBrain>();
        Host.Run(0.3f);
        Assert.True(brain.Run);
        Assert.Equal(1, enemy.transform.forward.z, 3);

        enemy.transform.position = new Vector3(0, 0, -1.5f);
        Host.Run(0.2f);
        Assert.Equal(1, brain.Attack);
        meleeAttackBehavior swing = ScriptableObject.CreateInstance<meleeAttackBehavior>();
        swing.damageTime = 0.3f;
        Host.RunState(brain.animator, swing, 1);
        float afterSwing = playerHP.CurrentValue;
        Assert.True(afterSwing < playerHP.MaxValue);
        Assert.NotEqual(0, player.GetComponent<Animator>().GetInteger("Hit"));
        Assert.True(player.transform.position.z >= 2.5f);
        Assert.Equal(0, brain.Attack);

        // A boss swing hits once in each of its windows.
        player.transform.position = Vector3.zero;
        player.GetComponent<Rigidbody>().velocity = Vector3.zero;
        Host.Run(0.2f);
        BossMeleeAtkBehaviour bossSwing = ScriptableObject.CreateInstance<BossMeleeAtkBehaviour>();
        bossSwing.slashList = new List<BossMeleeAtkBehaviour.SlashAnimationPosition>();
        bossSwing.cameraShakeList = new List<BossMeleeAtkBehaviour.AtkList>();
        bossSwing.atkList = new List<BossMeleeAtkBehaviour.AtkList> { new BossMeleeAtkBehaviour.AtkList { start = 0.1f, end = 0.2f }, new BossMeleeAtkBehaviour.AtkList { start = 0.3f, end = 0.4f } };
        Host.RunState(brain.animator, bossSwing, 0.5f);
        Assert.Equal(afterSwing - 2 * (playerHP.MaxValue - afterSwing), playerHP.CurrentValue, 3);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void EnemyMovementPatrolsChasesAndIgnoresADeadOrSafePlayer()
    {
        GameObject player = World.Player(new Vector3(0, 0, 20));
        ActionControl playerAction = player.GetComponent<ActionControl>();
        GameObject enemy = Enemy(new Vector3(0, 0, -6), go => Movement(go));
        EnemyBrain brain = enemy.GetComponent<EnemyBrain>();
        Host.Run(0.15f);
        Assert.True(brain.Walk && !brain.Run);

        enemy.transform.position = new Vector3(0, 0, -10);
        Host.Run(0.1f);
        Assert.Equal(1, enemy.transform.forward.z, 3);

        player.transform.position = new Vector3(0, 0, -4);
        Host.Run(0.1f);
        Assert.True(brain.Run && !brain.Walk);

        playerAction.isSafe = true;
        Host.Run(0.1f);
        Assert.True(brain.Walk && !brain.Run);
        playerAction.isSafe = false;
        playerAction.Dead = true;
        Host.Run(0.1f);
        Assert.True(brain.Walk && !brain.Run);

        playerAction.Dead = false;
        brain.SetHitReaction();
        Host.Run(0.2f);
        Assert.False(brain.Walk || brain.Run);
        Assert.Empty(Host.Exceptions);
    }
}
