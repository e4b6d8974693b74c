/*
 * Runs the enemy, boss, spawner, level-transition and safe-zone scripts end to end in a simulated
 * scene. Each test builds a player and enemies through World, moves time on with Host.Step,
 * Host.Run or Host.RunState, and asserts on health, animator parameters, positions and tag counts.
 * Static helpers build enemies by switching off the World enemy, adding and setting up attack,
 * movement or skill components, and switching it back on. Boss tests give SkillInfo assets to a
 * SkillManager and let EnemySkillAtk pick among them, then play the matching StateMachineBehaviour
 * as the animator controller would. Every test ends by asserting that Host.Exceptions is empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Xunit;

/// <summary>Counts the collisions its object takes part in.</summary>
public class CollisionCounter : MonoBehaviour
{
    /// <summary>
    /// Unity's OnCollisionEnter message raises this, so it stays 0 until a collision involving this
    /// object begins.
    /// </summary>
    public int hits;
    void OnCollisionEnter(Collision collision) { hits++; }
}

public class EnemyTests
{
    /// <summary>
    /// xUnit creates a new EnemyTests instance for each test, so the host is reset before every
    /// test.
    /// </summary>
    public EnemyTests() { Host.Reset(); }

    /// <summary>The World enemy with more parts added before it wakes again.</summary>
    static GameObject Enemy(Vector3 position, Action<GameObject> build)
    {
        // Unity delays Awake and OnEnable for components added to an inactive object. Switching
        // the enemy off while build runs means those components first wake with the test's values
        // when it is switched back on.
        GameObject enemy = World.Enemy(position);
        enemy.SetActive(false);
        build(enemy);
        enemy.SetActive(true);
        return enemy;
    }

    static void Movement(GameObject enemy)
    {
        EnemyMovement movement = enemy.AddComponent<EnemyMovement>();
        movement.canRun = true;
        // startChaseRange 8 is below chaseRange 10. The movement test relies on a player 6 away
        // starting a run and a player 26 away leaving the enemy walking.
        movement.startChaseRange = 8;
        movement.chaseRange = 10;
        movement.patrolRange = 3;
        // Equal minimum and maximum leave no spread in the update rate, so checks come at a steady
        // 0.1.
        movement.minUpdateRate = movement.maxUpdateRate = 0.1f;
    }

    static void Melee(GameObject enemy, float attackRange)
    {
        MeleeAtk melee = enemy.AddComponent<MeleeAtk>();
        melee.minUpdateRate = melee.maxUpdateRate = 0.1f;
        melee.attackRange = attackRange;
        melee.maxAttack = 1;
        // The first test expects a swing with Attack 1 to push a player at the origin to z ≥ 2.5.
        // pushbackAnims lists 1 and pushbackRange is 4.
        melee.pushbackAnims = new List<int> { 1 };
        melee.pushBackPower = 50;
        melee.pushbackRange = 4;
    }

    static RangeAtk Ranged(GameObject enemy)
    {
        RangeAtk ranged = enemy.AddComponent<RangeAtk>();
        ranged.minUpdateRate = ranged.maxUpdateRate = 0.1f;
        // attackRange 8 covers the player 6 away in the ranged test, where Attack is expected to
        // be 1 within 0.15 and no movement component is added.
        ranged.attackRange = 8;
        ranged.maxAttack = 2;
        return ranged;
    }

    /// <summary>A summon skill whose minion prefab is a melee enemy, its attacks off until the skill wakes it.</summary>
    static SummonInfo Summon(float range)
    {
        // The minion is built at z = 100, far from every test's player, and then moved under the
        // Prefabs object.
        GameObject monster = Enemy(new Vector3(0, 0, 100), go => Melee(go, 1));
        monster.transform.SetParent(World.Prefab("Prefabs").transform);
        monster.GetComponent<MeleeAtk>().enabled = false;
        SummonInfo summon = Info<SummonInfo>(Skill.SkillName.Summon, null);
        summon.range = range;
        summon.monster = monster;
        return summon;
    }

    static List<WeaponProperties.DmgForEachType> Damage(float percent)
    {
        // Every skill in the boss tests gets this single Physical entry. Equal values therefore
        // give equal hits, and the later asserts count damage in multiples of one hit.
        return new List<WeaponProperties.DmgForEachType> { new WeaponProperties.DmgForEachType { type = ItemProperties.ElementType.Physical, damage = percent } };
    }

    static T Info<T>(Skill.SkillName name, GameObject effect) where T : SkillInfo
    {
        // CreateInstance makes an in-memory asset, so no asset files are needed. effect may be
        // null for skills whose visuals come from other fields.
        T info = ScriptableObject.CreateInstance<T>();
        info.skillName = name;
        info.skillPS = effect;
        return info;
    }

    /// <summary>
    /// FindGameObjectsWithTag returns only active objects. The arrow prefab keeps its Projectile
    /// tag, yet the ranged test expects a count of 0, so only live copies are counted, not prefabs
    /// from World.Prefab.
    /// </summary>
    static int Count(string tag) { return GameObject.FindGameObjectsWithTag(tag).Length; }

    static EnemySkillAtk.EnemySkillChance Chance(Skill.SkillName name, float chance = 100, bool requireAnimation = true)
    {
        return new EnemySkillAtk.EnemySkillChance { skillName = name, chance = chance, requireAnimation = requireAnimation };
    }

    /// <summary>A boss at the origin with these skills, picking one every updateRate seconds while the player is within 6.</summary>
    static GameObject Boss(List<SkillInfo> skills, float updateRate, params EnemySkillAtk.EnemySkillChance[] chances)
    {
        return Enemy(Vector3.zero, go =>
        {
            Melee(go, 1);
            go.AddComponent<SkillManager>().skillInfoList = skills;
            EnemySkillAtk skillAtk = go.AddComponent<EnemySkillAtk>();
            // Both bounds get updateRate, so skill checks come at a fixed interval.
            skillAtk.minUpdateRate = skillAtk.maxUpdateRate = updateRate;
            skillAtk.skillRange = 6;
            // skillAtkChance 100 sends every check on to a skill pick. The skill-chance test sets
            // it to 0 to show that no skill is picked then.
            skillAtk.skillAtkChance = 100;
            skillAtk.enemySkillChanceList = new List<EnemySkillAtk.EnemySkillChance>(chances);
            CameraShake shake = go.AddComponent<CameraShake>();
            shake.vCamL = World.VirtualCamera("BossCamL");
            shake.vCamR = World.VirtualCamera("BossCamR");
            // CameraShake gets both virtual cameras but starts disabled.
            shake.enabled = false;
            // The HellSword test expects this Body renderer as the sword body's particle shape,
            // and the dissolve test reads a material float from it.
            World.Child(go, "Body").AddComponent<SkinnedMeshRenderer>();
        });
    }

    [Fact]
    public void EnemyChasesThePlayerAndHitsItInMelee()
    {
        GameObject player = World.Player(Vector3.zero);
        Health playerHP = player.GetComponent<Health>();
        player.GetComponent<ActionControl>().hitReactionMissingHP = 0.5f;
        GameObject enemy = Enemy(new Vector3(0, 0, -6), go => { Movement(go); Melee(go, 2); });
        // With no critical hits, every swing of this enemy takes the same amount, which the
        // boss-swing check below depends on.
        enemy.GetComponent<CharacterProperties>().CritChance = 0;
        EnemyBrain brain = enemy.GetComponent<EnemyBrain>();
        // From z = -6 the player is 6 away, inside startChaseRange 8. The enemy is expected to run
        // and face +z, toward the player.
        Host.Run(0.3f);
        Assert.True(brain.Run);
        Assert.Equal(1, enemy.transform.forward.z, 3);

        // At 1.5 away the player is inside MeleeAtk's attackRange of 2.
        enemy.transform.position = new Vector3(0, 0, -1.5f);
        Host.Run(0.2f);
        Assert.Equal(1, brain.Attack);
        meleeAttackBehavior swing = ScriptableObject.CreateInstance<meleeAttackBehavior>();
        swing.damageTime = 0.3f;
        // damageTime 0.3 falls inside the state's run of 1, so the hit lands. Afterwards the
        // player is expected at z ≥ 2.5, with Hit set and Attack back to 0.
        Host.RunState(brain.animator, swing, 1);
        float afterSwing = playerHP.CurrentValue;
        Assert.True(afterSwing < playerHP.MaxValue);
        Assert.NotEqual(0, player.GetComponent<Animator>().GetInteger("Hit"));
        Assert.True(player.transform.position.z >= 2.5f);
        Assert.Equal(0, brain.Attack);

        // A boss swing hits once in each of its windows.
        player.transform.position = Vector3.zero;
        // Zeroing velocity stops any movement left from the pushback, so the player stays in reach
        // of the next swing.
        player.GetComponent<Rigidbody>().velocity = Vector3.zero;
        Host.Run(0.2f);
        BossMeleeAtkBehaviour bossSwing = ScriptableObject.CreateInstance<BossMeleeAtkBehaviour>();
        bossSwing.slashList = new List<BossMeleeAtkBehaviour.SlashAnimationPosition>();
        bossSwing.cameraShakeList = new List<BossMeleeAtkBehaviour.AtkList>();
        bossSwing.atkList = new List<BossMeleeAtkBehaviour.AtkList> { new BossMeleeAtkBehaviour.AtkList { start = 0.1f, end = 0.2f }, new BossMeleeAtkBehaviour.AtkList { start = 0.3f, end = 0.4f } };
        Host.RunState(brain.animator, bossSwing, 0.5f);
        // Each of the two windows, 0.1–0.2 and 0.3–0.4, takes the same amount as the first swing.
        // With a max of 100 and 90 left after that swing, 70 is expected here.
        Assert.Equal(afterSwing - 2 * (playerHP.MaxValue - afterSwing), playerHP.CurrentValue, 3);

        // Killed mid-push, an enemy whose corpse explodes gives the collisions back.
        brain.subCorpse = World.Prefab("Corpse");
        brain.explodeChance = 100;
        player.transform.position = Vector3.zero;
        // DealDmg is called directly, with Attack set to 1, instead of through a swing state.
        brain.Attack = 1;
        enemy.GetComponent<MeleeAtk>().DealDmg();
        enemy.GetComponent<Health>().SetCurrentValue(10000);
        // A fresh World enemy at the origin counts collisions. The test expects at least one once
        // the pushing enemy is gone.
        CollisionCounter touches = World.Enemy(Vector3.zero).AddComponent<CollisionCounter>();
        Host.Run(0.1f);
        // enemy == null uses UnityEngine.Object's equality, which is true once the object has been
        // destroyed even though the C# reference is not null.
        Assert.True(enemy == null && touches.hits > 0);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void EnemyMovementPatrolsChasesAndIgnoresADeadOrSafePlayer()
    {
        GameObject player = World.Player(new Vector3(0, 0, 20));
        ActionControl playerAction = player.GetComponent<ActionControl>();
        GameObject enemy = Enemy(new Vector3(0, 0, -6), go => Movement(go));
        EnemyBrain brain = enemy.GetComponent<EnemyBrain>();
        // The player 26 away is beyond startChaseRange 8, so the enemy is expected to walk, not
        // run.
        Host.Run(0.15f);
        Assert.True(brain.Walk && !brain.Run);

        // At z = -10 the enemy is 4 from its starting z of -6, more than patrolRange 3. The test
        // expects it to turn and face +z.
        enemy.transform.position = new Vector3(0, 0, -10);
        Host.Run(0.1f);
        Assert.Equal(1, enemy.transform.forward.z, 3);

        // Now 6 from the enemy, the player is inside startChaseRange 8, so running is expected.
        player.transform.position = new Vector3(0, 0, -4);
        Host.Run(0.1f);
        Assert.True(brain.Run && !brain.Walk);

        // A safe player, and then a dead one, each send the enemy back to walking.
        playerAction.isSafe = true;
        Host.Run(0.1f);
        Assert.True(brain.Walk && !brain.Run);
        playerAction.isSafe = false;
        playerAction.Dead = true;
        Host.Run(0.1f);
        Assert.True(brain.Walk && !brain.Run);

        playerAction.Dead = false;
        // After a hit reaction the enemy is expected neither to walk nor to run.
        brain.SetHitReaction();
        Host.Run(0.2f);
        Assert.False(brain.Walk || brain.Run);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void RangedEnemyShootsProjectilesThatHitThePlayer()
    {
        GameObject player = World.Player(Vector3.zero);
        Health playerHP = player.GetComponent<Health>();
        player.GetComponent<ActionControl>().hitReactionMissingHP = 0.5f;
        GameObject arrow = World.Prefab("Arrow", "Projectile");
        arrow.AddComponent<SphereCollider>().isTrigger = true;
        ProjectileControl arrowControl = arrow.AddComponent<ProjectileControl>();
        // Both projectiles move at speed 10 and use trigger sphere colliders.
        arrowControl.speed = 10;
        arrowControl.stagger = true;
        GameObject skull = World.Prefab("DarkSkull", "Projectile");
        skull.AddComponent<SphereCollider>().isTrigger = true;
        DarkSkullControl skullControl = skull.AddComponent<DarkSkullControl>();
        skullControl.speed = 10;
        skullControl.impactedSmoke = World.Prefab("Smoke", "Smoke");
        RangeAtk ranged = null;
        GameObject enemy = Enemy(new Vector3(0, 0, -6), go =>
        {
            ranged = Ranged(go);
            ranged.projectile = arrow;
            // Projectiles are launched from this SpawnPoint child.
            ranged.spawnPoint = World.Child(go, "SpawnPoint").transform;
        });
        EnemyBrain brain = enemy.GetComponent<EnemyBrain>();
        // The player 6 away is inside attackRange 8. Attack 1 and facing +z are expected without
        // any movement component.
        Host.Run(0.15f);
        Assert.Equal(1, brain.Attack);
        Assert.Equal(1, enemy.transform.forward.z, 3);

        rangeAtkBehavior shot = ScriptableObject.CreateInstance<rangeAtkBehavior>();
        shot.damageTime = 0.5f;
        // damageTime 0.5 launches the arrow halfway through the state. The 0.5 left plus the 0.3
        // that follows gives 0.8, enough at speed 10 to cover the 6 to the player.
        Host.RunState(brain.animator, shot, 1);
        Host.Run(0.3f);
        float afterArrow = playerHP.CurrentValue;
        Assert.True(afterArrow < playerHP.MaxValue);
        Assert.NotEqual(0, player.GetComponent<Animator>().GetInteger("Hit"));
        // A Projectile count of 0 means the arrow removed itself after hitting the player.
        Assert.Equal(0, Count("Projectile"));

        // Swapping the prefab reuses the same enemy and state for the DarkSkull. On impact the
        // skull also leaves one Smoke object.
        ranged.projectile = skull;
        Host.RunState(brain.animator, shot, 1);
        Host.Run(0.3f);
        Assert.True(playerHP.CurrentValue < afterArrow);
        Assert.Equal(1, Count("Smoke"));
        Assert.Equal(0, Count("Projectile"));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void DeadEnemyGivesEXPAndLootThenSinksOrExplodes()
    {
        GameObject player = World.Player(Vector3.zero);
        GameObject loot = World.Prefab("Loot", "Loot");
        loot.AddComponent<ItemContainer>().itemProperties = ScriptableObject.CreateInstance<ItemProperties>();
        // dropRate 100 makes a drop certain. The test allows 1 to 3 Loot objects, so more than one
        // may drop.
        loot.GetComponent<ItemContainer>().itemProperties.dropRate = 100;
        GameObject glow = null;
        GameObject enemy = Enemy(new Vector3(0, 0, 5), go =>
        {
            go.GetComponent<DropItem>().item.Add(loot);
            glow = World.Child(go, "MageGlow");
            glow.AddComponent<ParticleSystem>();
            // magePSStop gets the glow child, whose emission the test expects to be off after
            // death.
            go.AddComponent<magePSStop>().obj = glow;
        });
        Host.Step();
        // The large value given to SetCurrentValue kills the enemy. The value is given twice, and
        // the test still expects 50 EXP in total.
        enemy.GetComponent<Health>().SetCurrentValue(1000);
        enemy.GetComponent<Health>().SetCurrentValue(1000);
        Host.Step();
        AudioSource audio = enemy.GetComponent<AudioSource>();
        // Death plays the EnemyDeath clip from the enemy's own AudioSource.
        Assert.True(audio.isPlaying && audio.clip.name == "EnemyDeath");
        Assert.Equal(50, player.GetComponent<Exp>().CurrentValue);
        Assert.InRange(Count("Loot"), 1, 3);
        Assert.False(glow.GetComponent<ParticleSystem>().emission.enabled);
        // With no subCorpse set, the body is expected below y = 0 after 1.5 and destroyed 2 later.
        Host.Run(1.5f);
        Assert.True(enemy.transform.position.y < 0);
        Host.Run(2);
        Assert.True(enemy == null);

        GameObject corpse = World.Prefab("Corpse", "Corpse");
        corpse.AddComponent<Rigidbody>();
        // The corpse prefab and its Piece child both have Rigidbodies and force 100, and the test
        // expects both to move upward after the explosion.
        corpse.AddComponent<ExplodeCorpse>().forcePower = 100;
        GameObject piece = World.Child(corpse, "Piece");
        piece.AddComponent<Rigidbody>();
        ExplodePieces pieces = piece.AddComponent<ExplodePieces>();
        pieces.forcePower = 100;
        pieces.radius = 2;
        GameObject exploding = Enemy(new Vector3(0, 0, 5), go =>
        {
            go.GetComponent<EnemyBrain>().subCorpse = corpse;
            go.GetComponent<EnemyBrain>().explodeChance = 100;
        });
        Host.Step();
        exploding.GetComponent<Health>().SetCurrentValue(1000);
        Host.Step();
        // With explodeChance 100 the enemy is gone after one step, and a Corpse copy takes its
        // place.
        Assert.True(exploding == null);
        GameObject exploded = GameObject.FindGameObjectWithTag("Corpse");
        Assert.True(exploded.GetComponent<Rigidbody>().velocity.y > 0);
        Assert.True(exploded.transform.GetChild(0).GetComponent<Rigidbody>().velocity.y > 0);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void BossPicksSkillsThatHurtThePlayerAndDissolvesAtDeath()
    {
        GameObject player = World.Player(new Vector3(0, 0, -3));
        Health playerHP = player.GetComponent<Health>();
        Host.Step();
        GameObject mirror = World.Prefab("MirrorEffect");
        mirror.AddComponent<MirrorAtkPS1>().bossImage = World.Prefab("BossImage", "BossImage");
        MirrorAtkInfo mirrorInfo = Info<MirrorAtkInfo>(Skill.SkillName.MirrorAtk, mirror);
        mirrorInfo.range = 4;
        mirrorInfo.dmgList = Damage(100);
        GameObject smash = World.Prefab("SmashEffect");
        smash.AddComponent<SmashPS1>().wrack = new List<GameObject> { World.Prefab("Wrack", "Wrack"), World.Prefab("Wrack", "Wrack") };
        SmashInfo smashInfo = Info<SmashInfo>(Skill.SkillName.Smash, smash);
        smashInfo.range = 4;
        smashInfo.interval = 0.1f;
        smashInfo.dmgList = Damage(100);
        // Both chances are 100. Smash has requireAnimation false, and MirrorAtk keeps the default
        // true.
        GameObject boss = Boss(new List<SkillInfo> { smashInfo, mirrorInfo }, 1, Chance(Skill.SkillName.Smash, 100, false), Chance(Skill.SkillName.MirrorAtk));
        EnemyBrain brain = boss.GetComponent<EnemyBrain>();
        // Steps until MirrorAtk, second in the list, is picked while a Smash wrack is already out.
        // The 1000 cap ends the loop if that never happens, and the asserts then fail.
        for (int i = 0; i < 1000 && (brain.Skill != 2 || Count("Wrack") == 0); i++) Host.Step();
        // Two wracks match the two entries in SmashPS1's wrack list.
        Assert.Equal(2, Count("Wrack"));
        Assert.True(playerHP.CurrentValue < playerHP.MaxValue);

        float beforeMirror = playerHP.CurrentValue;
        // Calling OnStateEnter directly plays the start of the mirror state without an animator
        // controller.
        ScriptableObject.CreateInstance<SkillMirrorAtkBehavior>().OnStateEnter(brain.animator, Host.StateInfo(0), 0);
        Host.Step();
        // The BossImage copy is expected exactly where the boss stands.
        Assert.Equal(boss.transform.position, GameObject.FindGameObjectWithTag("BossImage").transform.position);
        MirrorAtk2 strike = ScriptableObject.CreateInstance<MirrorAtk2>();
        strike.start = 0.5f;
        // After the strike the player is expected to have lost HP, Hit is expected to read 100,
        // and the boss's Skill is expected to be back at 0.
        Host.RunState(brain.animator, strike, 0.4f);
        Assert.True(playerHP.CurrentValue < beforeMirror);
        Assert.Equal(100, player.GetComponent<Animator>().GetInteger("Hit"));
        Assert.Equal(0, brain.Skill);

        // The boss is killed first. PlayDissolve then places a DissolveEffect copy at the boss's
        // position.
        boss.GetComponent<Health>().SetCurrentValue(10000);
        PlayDissolve dissolve = ScriptableObject.CreateInstance<PlayDissolve>();
        dissolve.bodyPS = World.Prefab("DissolveEffect", "DissolveEffect");
        dissolve.OnStateEnter(brain.animator, Host.StateInfo(0), 0);
        Assert.Equal(boss.transform.position, GameObject.FindGameObjectWithTag("DissolveEffect").transform.position);
        // After 1.2 of DissolveBossBehaviour, the material float read from the Body renderer is
        // expected to be 1.
        Host.RunState(brain.animator, ScriptableObject.CreateInstance<DissolveBossBehaviour>(), 1.2f);
        Assert.Equal(1, boss.GetComponentInChildren<SkinnedMeshRenderer>().material.GetFloat("Vector1_39239706"));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void BossSkillsCastFromTheirStatesHurtThePlayerEachItsWay()
    {
        GameObject player = World.Player(new Vector3(0, 0, -3));
        Health playerHP = player.GetComponent<Health>();
        Animator playerAnimator = player.GetComponent<Animator>();
        World.Ground();
        GameObject sword = World.Prefab("Sword", "Sword");
        sword.AddComponent<BoxCollider>().isTrigger = true;
        HellSwordControl swordControl = sword.AddComponent<HellSwordControl>();
        swordControl.swordDestroy = sword.AddComponent<DestroyObject>();
        swordControl.auraDestroy = World.Child(sword, "Aura").AddComponent<DestroyObject>();
        // Both DestroyObject components start disabled on the sword prefab.
        swordControl.swordDestroy.enabled = swordControl.auraDestroy.enabled = false;
        HellSwordInfo hellSword = Info<HellSwordInfo>(Skill.SkillName.HellSword, null);
        hellSword.targetIndicatorPS = World.Prefab("SwordTarget", "SwordTarget");
        hellSword.targetIndicatorPS.AddComponent<HellSwordCircleControl>();
        hellSword.bodyPS = World.Prefab("SwordBody", "SwordBody");
        hellSword.bodyPS.AddComponent<ParticleSystem>();
        hellSword.sword = sword;
        hellSword.swordYPos = 3;
        hellSword.swordFlySpeed = 10;
        hellSword.swordMaxHeight = 5;
        hellSword.dmgList = Damage(10);
        GameObject slash = World.Prefab("Slash", "Slash");
        slash.AddComponent<SphereCollider>().isTrigger = true;
        slash.AddComponent<DestroyObject>().enabled = false;
        slash.AddComponent<HellFireSlashesPS1>();
        HellFireSlashesInfo slashes = Info<HellFireSlashesInfo>(Skill.SkillName.HellFireSlashes, null);
        slashes.slash = slash;
        slashes.range = 6;
        slashes.flySpeed = 10;
        slashes.dmgList = Damage(10);
        GameObject meteor = World.Prefab("Meteor", "Meteor");
        meteor.AddComponent<SphereCollider>().isTrigger = true;
        meteor.AddComponent<Rigidbody>().isKinematic = true;
        meteor.AddComponent<MeteorPS1>().debris = World.Prefab("Debris", "Debris");
        FireMeteorInfo fireMeteor = Info<FireMeteorInfo>(Skill.SkillName.FireMeteor, meteor);
        fireMeteor.height = 4;
        fireMeteor.flySpeed = 20;
        fireMeteor.dmgList = Damage(10);
        PoisonBreathInfo poison = Info<PoisonBreathInfo>(Skill.SkillName.PoisonBreath, null);
        poison.interval = 0.3f;
        poison.dmgList = Damage(10);
        SummonInfo summon = Summon(3);
        summon.interval = 0.5f;
        GameObject smashEffect = World.Prefab("SmashEffect");
        smashEffect.AddComponent<SmashPS1>().wrack = new List<GameObject> { World.Prefab("Wrack", "Wrack") };
        SmashInfo smash = Info<SmashInfo>(Skill.SkillName.Smash, smashEffect);
        smash.range = 4;
        smash.pushbackPower = 50;
        smash.dmgList = Damage(10);
        // All six chances are 100, so EnemySkillAtk decides which skill comes up. Cast steps until
        // the wanted one appears, with an update rate of 2 between picks.
        GameObject boss = Boss(new List<SkillInfo> { summon, slashes, hellSword, fireMeteor, smash, poison }, 2, Chance(Skill.SkillName.Summon), Chance(Skill.SkillName.Smash),
            Chance(Skill.SkillName.HellFireSlashes), Chance(Skill.SkillName.HellSword), Chance(Skill.SkillName.FireMeteor), Chance(Skill.SkillName.PoisonBreath));
        Transform bone = boss.transform;
        // Builds the chain Hips, Spine and so on down to PoisonPoint under the boss, one child per
        // name. bone ends at PoisonPoint, and the inactive breath object is made under it.
        foreach (string name in "Hips/Spine/Spine1/Spine2/Neck/Head/PoisonPoint".Split('/')) bone = World.Child(bone.gameObject, name).transform;
        GameObject breath = World.Child(bone.gameObject, "PoisonBreath", false);
        // The breath sits on the player at z = -3, so its trigger box covers the player once
        // enabled. The box and PoisonBreathControl start disabled, and the object is switched on
        // afterwards.
        breath.transform.position = new Vector3(0, 0, -3);
        breath.AddComponent<ParticleSystem>();
        BoxCollider breathBox = breath.AddComponent<BoxCollider>();
        breathBox.isTrigger = true;
        breathBox.enabled = false;
        breath.AddComponent<PoisonBreathControl>().enabled = false;
        breath.SetActive(true);
        EnemyBrain brain = boss.GetComponent<EnemyBrain>();
        List<Skill> skills = boss.GetComponent<SkillManager>().skills;
        // Steps until EnemySkillAtk picks the skill, then plays its state as the animator controller would.
        void Cast(Skill.SkillName name, StateMachineBehaviour state, float seconds)
        {
            // Skill numbers start at 1 because brain.Skill reads 0 after each skill ends. A skill
            // missing from the list would give FindIndex -1, and number would then be 0.
            int number = skills.FindIndex(skill => skill.skillName == name) + 1;
            // The 5000-step cap stops a skill that is never picked from hanging the test. The
            // assert below then fails.
            for (int i = 0; i < 5000 && brain.Skill != number; i++) Host.Step();
            Assert.Equal(number, brain.Skill);
            // Clearing Hit first means a later Hit of 100 comes from this cast and not an earlier
            // one.
            playerAnimator.SetInteger("Hit", 0);
            Host.RunState(brain.animator, state, seconds);
        }

        HellSwordBehaviour1 aim = ScriptableObject.CreateInstance<HellSwordBehaviour1>();
        aim.start = 0.5f;
        Cast(Skill.SkillName.HellSword, aim, 0.2f);
        // The sword body's particle shape is expected to use the boss's Body renderer.
        Assert.Same(boss.GetComponentInChildren<SkinnedMeshRenderer>(), GameObject.FindGameObjectWithTag("SwordBody").GetComponent<ParticleSystem>().shape.skinnedMeshRenderer);
        // Moving the player 1 along x shows that the target circle follows the player, at y 0.1.
        player.transform.position = new Vector3(1, 0, -3);
        Host.Step();
        Assert.Equal(new Vector3(1, 0.1f, -3), GameObject.FindGameObjectWithTag("SwordTarget").transform.position);
        // Over the rise state's run of 1, with start 0.1 and end 0.9, the sword is expected to
        // hit. Afterwards Hit should be 100, no Sword copy should remain and Skill should be 0.
        HellSwordBehavour2 rise = ScriptableObject.CreateInstance<HellSwordBehavour2>();
        rise.start = 0.1f;
        rise.end = 0.9f;
        Host.RunState(brain.animator, rise, 1);
        // hit is the loss from one Damage(10) hit taken at full HP. Every later total is a
        // multiple of it, since all these skills share that damage.
        float hit = playerHP.MaxValue - playerHP.CurrentValue;
        Assert.True(hit > 0);
        Assert.Equal(100, playerAnimator.GetInteger("Hit"));
        Assert.Equal(0, Count("Sword"));
        Assert.Equal(0, brain.Skill);

        player.transform.position = new Vector3(0, 0, -3);
        HellFireSlahesBehaviour slashing = ScriptableObject.CreateInstance<HellFireSlahesBehaviour>();
        // Two slash times in one state each add one hit. With one hit already taken, that makes 3:
        // with a max of 100 and a hit of 5, 85 is expected.
        slashing.slashesTimeList = new List<float> { 0.2f, 0.6f };
        Cast(Skill.SkillName.HellFireSlashes, slashing, 1);
        Host.Run(0.5f);
        Assert.Equal(playerHP.MaxValue - 3 * hit, playerHP.CurrentValue, 3);
        Assert.Equal(0, Count("Slash"));
        Assert.Equal(0, brain.Skill);

        FireMeteorBehaviour fall = ScriptableObject.CreateInstance<FireMeteorBehaviour>();
        fall.start = 0.5f;
        Cast(Skill.SkillName.FireMeteor, fall, 1);
        // The meteor adds a fourth hit and leaves one Debris copy.
        Assert.Equal(playerHP.MaxValue - 4 * hit, playerHP.CurrentValue, 3);
        Assert.Equal(100, playerAnimator.GetInteger("Hit"));
        Assert.Equal(0, Count("Meteor"));
        Assert.Equal(1, Count("Debris"));
        Assert.Equal(0, brain.Skill);

        PoisonBreathBehaviour breathing = ScriptableObject.CreateInstance<PoisonBreathBehaviour>();
        breathing.start = 0.1f;
        breathing.end = 0.95f;
        Cast(Skill.SkillName.PoisonBreath, breathing, 1.2f);
        Host.Run(0.5f);
        // The breath, on between 0.1 and 0.95 of the state with interval 0.3, is expected to add
        // three hits, 7 in all. Its box and emission should be off afterwards.
        Assert.Equal(playerHP.MaxValue - 7 * hit, playerHP.CurrentValue, 3);
        Assert.False(breathBox.enabled || breath.GetComponent<ParticleSystem>().emission.enabled);

        // The summon state runs 1.2 with interval 0.5 and range 3. Two minions are expected, each
        // at (0, 0.5, -3), tracking the player, attacking, and with SinkDown off.
        Cast(Skill.SkillName.Summon, ScriptableObject.CreateInstance<SummonSkillBehaviour>(), 1.2f);
        Host.Run(0.2f);
        GameObject[] summoned = Array.FindAll(GameObject.FindGameObjectsWithTag("Enemy"), enemy => enemy != boss);
        Assert.Equal(2, summoned.Length);
        Assert.All(summoned, enemy => Assert.True(enemy.transform.position == new Vector3(0, 0.5f, -3) && enemy.GetComponent<EnemyBrain>().player == player.transform
            && enemy.GetComponent<EnemyBrain>().Attack == 1 && !enemy.GetComponent<SinkDown>().enabled));
        Assert.Equal(0, brain.Skill);

        SkillSmashBehavior slam = ScriptableObject.CreateInstance<SkillSmashBehavior>();
        slam.start = 0.2f;
        // The smash is expected to add the eighth hit and leave its one wrack. With pushbackPower
        // 50 it should also push the player from z = -3 to -4 or beyond.
        Cast(Skill.SkillName.Smash, slam, 1);
        Assert.Equal(playerHP.MaxValue - 8 * hit, playerHP.CurrentValue, 3);
        Assert.Equal(100, playerAnimator.GetInteger("Hit"));
        Assert.Equal(1, Count("Wrack"));
        Assert.True(player.transform.position.z <= -4);
        Assert.Equal(0, brain.Skill);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void EnemySkillAtkPicksBySkillChanceOnlyWithinSkillRange()
    {
        Host.Reset(7);
        GameObject player = World.Player(new Vector3(0, 0, -3));
        // The chance entries come in another order than the skills; EnemySkillAtk lines them up.
        GameObject boss = Boss(new List<SkillInfo> { Info<SmashInfo>(Skill.SkillName.Smash, null), Info<MirrorAtkInfo>(Skill.SkillName.MirrorAtk, null) }, 0.1f,
            Chance(Skill.SkillName.MirrorAtk, 0), Chance(Skill.SkillName.Smash));
        EnemySkillAtk skillAtk = boss.GetComponent<EnemySkillAtk>();
        EnemyBrain brain = boss.GetComponent<EnemyBrain>();
        HashSet<int> picked = new HashSet<int>();
        // Over 100 steps at update rate 0.1 the picker runs many times. MirrorAtk's chance of 0
        // must keep Skill 2 out, while Smash (1) must come up.
        for (int i = 0; i < 100; i++)
        {
            Host.Step();
            picked.Add(brain.Skill);
        }
        Assert.Contains(1, picked);
        Assert.DoesNotContain(2, picked);

        skillAtk.skillAtkChance = 0;
        // resetStatus clears the pick made above, so each following check starts from Skill 0.
        brain.resetStatus();
        Host.Run(1);
        Assert.Equal(0, brain.Skill);
        skillAtk.skillAtkChance = 100;
        // At z = -7 the player is 7 from the boss, beyond skillRange 6.
        player.transform.position = new Vector3(0, 0, -7);
        Host.Run(1);
        Assert.Equal(0, brain.Skill);
        player.transform.position = new Vector3(0, 0, -3);
        // A dead player within range must not draw a skill either.
        player.GetComponent<ActionControl>().Dead = true;
        Host.Run(1);
        Assert.Equal(0, brain.Skill);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void DeadEnemiesNeitherAttackNorCast()
    {
        // The player stands 0.5 behind the boss at the origin, so a living enemy would turn toward
        // it.
        World.Player(new Vector3(0, 0, -0.5f));
        GameObject boss = Boss(new List<SkillInfo> { Info<SmashInfo>(Skill.SkillName.Smash, null) }, 0.1f, Chance(Skill.SkillName.Smash));
        GameObject archer = Enemy(new Vector3(3, 0, 0), go => Ranged(go));
        Host.Run(0.3f);
        GameObject[] enemies = { boss, archer };
        foreach (GameObject enemy in enemies)
        {
            enemy.GetComponent<Health>().SetCurrentValue(10000);
            // resetStatus clears any Attack or Skill picked before death. Resetting rotation means
            // any later turn would show in forward.
            enemy.GetComponent<EnemyBrain>().resetStatus();
            enemy.transform.rotation = Quaternion.identity;
        }

        Host.Run(0.5f);
        Assert.All(enemies, enemy => Assert.True(enemy.GetComponent<EnemyBrain>().Attack == 0 && enemy.GetComponent<EnemyBrain>().Skill == 0 && enemy.transform.forward == Vector3.forward));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void ASkillLoopSwitchedOffAndOnRunsOnce()
    {
        World.Player(new Vector3(0, 0, -3));
        GameObject boss = Boss(new List<SkillInfo> { Summon(4) }, 0.1f, Chance(Skill.SkillName.Summon, 100, false));
        Host.Step();
        EnemySkillAtk skillAtk = boss.GetComponent<EnemySkillAtk>();
        // Toggling enabled runs OnDisable and then OnEnable. The count below shows the skill loop
        // still runs only once afterwards.
        skillAtk.enabled = false;
        skillAtk.enabled = true;
        // 5 to 7 minions in 0.5 fit one loop; two loops would give about twice as many.
        Host.Run(0.5f);
        // One loop summons a minion every 0.1 s.
        Assert.InRange(Count("Enemy") - 1, 5, 7);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void BossSummonsMinionsInFrontOfItWhereverItStands()
    {
        World.Player(new Vector3(0, 0, -50));
        // The player 50 away is beyond skillRange 6, so the skill is run by hand below.
        GameObject boss = Boss(new List<SkillInfo> { Summon(4) }, 100, Chance(Skill.SkillName.Summon));
        // Moving the boss after it wakes checks that summons follow its current position, not
        // where it was built.
        boss.transform.position = new Vector3(0, 0, 5);

        // Facing -z from z = 5, minions land 3 to 4 in front: z 1 to 2.
        for (int i = 0; i < 5; i++) boss.GetComponent<SkillManager>().skills[0].ExecuteSkill();
        GameObject[] summoned = Array.FindAll(GameObject.FindGameObjectsWithTag("Enemy"), enemy => enemy != boss);
        Assert.Equal(5, summoned.Length);
        Assert.All(summoned, enemy => Assert.InRange(enemy.transform.position.z, 1f, 2f));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void SpawnersSendEnemyWavesAndBatsThatBurstIntoSludge()
    {
        GameObject player = World.Player(new Vector3(0, 0, 2));
        Health playerHP = player.GetComponent<Health>();
        World.Ground();
        // The minion prefab has melee range 0 and a disabled DisplayDmgText under Canvas/HPPanel.
        GameObject monster = Enemy(new Vector3(0, 0, 100), go =>
        {
            Melee(go, 0);
            DisplayDmgText damageText = World.Child(World.Child(go, "Canvas"), "HPPanel").AddComponent<DisplayDmgText>();
            damageText.character = go;
            damageText.enabled = false;
        });
        monster.transform.SetParent(World.Prefab("Prefabs").transform);

        // With respawnInterval 0.5 and maxNumberSpawn 2, the test expects 2 enemies after 1.2 and
        // 4 after 2.6 in total.
        SpawnEnemy spawner = new GameObject("EnemySpawner").AddComponent<SpawnEnemy>();
        spawner.transform.position = new Vector3(5, 0, 20);
        spawner.respawnInterval = 0.5f;
        spawner.spawnTimeAfterStop = 1.2f;
        spawner.spawnRange = 3;
        spawner.maxNumberSpawn = 2;
        spawner.enemy = monster;
        Host.Run(1.2f);
        Assert.Equal(2, Count("Enemy"));
        Host.Run(1.4f);
        GameObject[] wave = GameObject.FindGameObjectsWithTag("Enemy");
        Assert.Equal(4, wave.Length);
        // Each enemy is expected at x = 0, within spawnRange 3 of z = 20, and tracking the player.
        Assert.All(wave, e => Assert.True(e.GetComponent<EnemyBrain>().player == player.transform && e.transform.position.x == 0 && Math.Abs(e.transform.position.z - 20) <= 3));

        GameObject sludge = World.Prefab("Sludge", "Sludge");
        SludgeControl sludgeControl = sludge.AddComponent<SludgeControl>();
        sludgeControl.impactRange = 3;
        sludgeControl.pushbackPower = 20;
        sludgeControl.summonRange = 1;
        sludgeControl.maxNumber = 1;
        sludgeControl.interval = 1;
        sludgeControl.delay = 0.5f;
        sludgeControl.monster = monster;
        // The sludge deals 15 within impactRange 3 and summons one monster within 1 after a delay
        // of 0.5.
        sludgeControl.dmg = 15;
        GameObject bat = World.Prefab("Bat", "Bat");
        bat.AddComponent<AudioSource>();
        bat.AddComponent<Rigidbody>().isKinematic = true;
        SphereCollider batBody = bat.AddComponent<SphereCollider>();
        batBody.radius = 0.3f;
        batBody.isTrigger = true;
        BatMove batMove = bat.AddComponent<BatMove>();
        batMove.detectRange = 10;
        batMove.dropRange = 6;
        batMove.flySpeed = 5;
        batMove.summonPS = sludge;
        batMove.explodePS = World.Prefab("BatBurst", "BatBurst");
        batMove.audio = World.Prefab("BatSound");
        // The bat spawner is built inactive and switched on only after all its fields are set.
        GameObject batSpawner = World.Child(null, "BatSpawner", false);
        batSpawner.transform.position = new Vector3(0, 3, -3);
        SpawnBat spawnBat = batSpawner.AddComponent<SpawnBat>();
        spawnBat.bat = bat;
        spawnBat.range = 1;
        spawnBat.maxNumber = 1;
        spawnBat.interval = 1;
        spawnBat.spawnChance = 100;
        spawnBat.player = player.transform;
        batSpawner.SetActive(true);
        Host.Run(0.1f);
        Assert.Equal(1, Count("Bat"));
        Transform flying = GameObject.FindGameObjectWithTag("Bat").transform;
        // The new bat is expected to face the player at once. A dot product above 0.99 between its
        // forward and the direction to the player means within about 8 degrees.
        Assert.True(Vector3.Dot(flying.forward, (player.transform.position - flying.position).normalized) > 0.99f);
        // Within 1.5 the bat is expected to burst and leave one Sludge, and the player loses
        // exactly the sludge's 15.
        Host.Run(1.5f);
        Assert.Equal(0, Count("Bat"));
        Assert.Equal(1, Count("BatBurst"));
        Assert.Equal(1, Count("Sludge"));
        Assert.Equal(playerHP.MaxValue - 15, playerHP.CurrentValue);
        Assert.Equal(100, player.GetComponent<Animator>().GetInteger("Hit"));
        // z < 10 picks out the sludge's minion from the wave near z = 20. It is expected to track
        // the player, with its DisplayDmgText switched on even though the prefab's was off.
        GameObject summoned = Array.Find(GameObject.FindGameObjectsWithTag("Enemy"), e => e.transform.position.z < 10);
        Assert.Same(player.transform, summoned.GetComponent<EnemyBrain>().player);
        Assert.True(summoned.GetComponentInChildren<DisplayDmgText>().enabled);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void SuicideZombieBlinksThenExplodesAndDies()
    {
        GameObject player = World.Player(Vector3.zero);
        Health playerHP = player.GetComponent<Health>();
        GameObject blast = World.Prefab("ZombieBlast", "ZombieBlast");
        blast.AddComponent<SuicideZombiePS1>();
        SkinnedMeshRenderer skin = null;
        GameObject enemy = Enemy(new Vector3(0, 0, -1.5f), go =>
        {
            SuicideZombie zombie = go.AddComponent<SuicideZombie>();
            zombie.minUpdateRate = zombie.maxUpdateRate = 0.1f;
            // attackRange 2 covers the player 1.5 away. The zombie then blinks at blinkRate 0.2
            // for delay 1 before exploding, within explodeRange 3.
            zombie.attackRange = 2;
            zombie.explodeRange = 3;
            zombie.delay = 1;
            zombie.blinkRate = 0.2f;
            zombie.color = Color.red;
            skin = World.Child(go, "Body").AddComponent<SkinnedMeshRenderer>();
            zombie.skinnedMats = new List<SkinnedMeshRenderer> { skin };
            zombie.explodeGo = blast;
            zombie.pushBackPower = 50;
            zombie.pushbackRange = 4;
        });
        HashSet<Color> colors = new HashSet<Color>();
        // Across these 40 steps the body material is expected to show only red and white, and the
        // player takes no damage yet.
        for (int i = 0; i < 40; i++)
        {
            Host.Step();
            colors.Add(skin.material.color);
        }
        Assert.Equal(new HashSet<Color> { Color.red, Color.white }, colors);
        Assert.Equal(playerHP.MaxValue, playerHP.CurrentValue);

        // The next 0.2 is expected to bring the explosion: the player takes damage, the zombie is
        // dead and one ZombieBlast appears.
        Host.Run(0.2f);
        Assert.True(playerHP.CurrentValue < playerHP.MaxValue);
        Assert.True(enemy.GetComponent<EnemyBrain>().Dead);
        Assert.Equal(1, Count("ZombieBlast"));
        // After 2 more the player is expected at z ≥ 2.5, and the blast copy is gone.
        Host.Run(2);
        Assert.True(player.transform.position.z >= 2.5f);
        Assert.Equal(0, Count("ZombieBlast"));
        Assert.Empty(Host.Exceptions);
    }

    static BlockLevel Block(GameObject level, string name, float z)
    {
        // Each block is a BoxCollider with a BlockLevel at the given z.
        GameObject block = World.Child(level, name);
        block.transform.position = new Vector3(0, 0, z);
        block.AddComponent<BoxCollider>();
        return block.AddComponent<BlockLevel>();
    }

    static Map Level<T>(string name, float z) where T : Map
    {
        // Levels are built inactive. Start is at z and End at z + 20, with the Previous block 2
        // before the start and the Next block 2 past the end: for level 2 at 100, that is 100,
        // 120, 98 and 122.
        GameObject level = World.Child(null, name, false);
        Map map = level.AddComponent<T>();
        map.levelName = name;
        map.startPoint = World.Child(level, "Start").transform;
        map.startPoint.position = new Vector3(0, 0, z);
        map.endPoint = World.Child(level, "End").transform;
        map.endPoint.position = new Vector3(0, 0, z + 20);
        map.previous = Block(level, "Previous", z - 2);
        map.next = Block(level, "Next", z + 22);
        return map;
    }

    /// <summary>Two levels under one LevelTransition, the first one active, with its black cover and level name.</summary>
    static LevelTransition Levels(GameObject player, GameObject tutorial)
    {
        GameObject canvas = World.Canvas();
        GameObject holder = World.Child(null, "LevelTransition", false);
        LevelTransition transition = holder.AddComponent<LevelTransition>();
        Map first = Level<Map1>("Level 1", 0);
        ((Map1)first).tutorial = tutorial;
        Map second = Level<Map>("Level 2", 100);
        first.gameObject.SetActive(true);
        transition.levels = new List<GameObject> { first.gameObject, second.gameObject };
        transition.player = player.transform;
        // The black cover starts inactive and red. The level-end test expects it back to red and
        // inactive once it has faded.
        transition.blackCover = World.Child(canvas, "BlackCover", false);
        transition.blackCover.AddComponent<Image>().color = Color.red;
        transition.blackCover.AddComponent<BlackCoverControl>().delay = 0.2f;
        transition.text = World.Child(canvas, "LevelName").AddComponent<TextMeshProUGUI>();
        first.levelTransition = second.levelTransition = transition;
        // The holder is switched on last, so LevelTransition wakes with every field set.
        holder.SetActive(true);
        return transition;
    }

    [Fact]
    public void WalkingIntoTheLevelEndTakesThePlayerToTheNextLevel()
    {
        GameObject player = World.Player(Vector3.zero);
        GameObject tutorial = World.Child(null, "Tutorial");
        LevelTransition transition = Levels(player, tutorial);
        Map second = transition.levels[1].GetComponent<Map>();
        Host.Step();
        Assert.Equal("Level 1", transition.text.text);

        // z = 21.5 is past level 1's end at 20 and short of its Next block at 22.
        player.transform.position = new Vector3(0, 0, 21.5f);
        Host.Run(0.1f);
        Assert.False(transition.levels[0].activeSelf);
        Assert.True(transition.levels[1].activeSelf);
        Assert.False(tutorial.activeSelf);
        // The player is expected at level 2's start, (0, 0, 100), with that start as checkpoint,
        // the tutorial off and the name Level 2.
        Assert.Equal(second.startPoint.position, player.transform.position);
        Assert.Same(second.startPoint, player.GetComponent<TeleportToCheckpoint>().checkpoint);
        Assert.Equal("Level 2", transition.text.text);
        Image cover = transition.blackCover.GetComponent<Image>();
        Assert.True(cover.gameObject.activeSelf);
        // Partway through, the cover's alpha should be between 0.1 and 0.9. After 1 more the cover
        // should be off again, with its red colour restored.
        Host.Run(0.7f);
        Assert.InRange(cover.color.a, 0.1f, 0.9f);
        Host.Run(1);
        Assert.False(cover.gameObject.activeSelf);
        Assert.Equal(Color.red, cover.color);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void LevelTransitionGoesNextAndBackOnlyWithinTheLevels()
    {
        GameObject player = World.Player(Vector3.zero);
        LevelTransition transition = Levels(player, World.Child(null, "Tutorial"));
        Map first = transition.levels[0].GetComponent<Map>();
        Host.Step();
        // PreviousLevel on the first level must change nothing.
        transition.PreviousLevel();
        Assert.True(transition.levels[0].activeSelf);
        Assert.Equal(Vector3.zero, player.transform.position);

        transition.NextLevel();
        player.transform.position = new Vector3(0, 0, 110);
        // This second NextLevel comes while level 2, the last one, is active, so the player must
        // stay at z = 110.
        transition.NextLevel();
        Assert.True(transition.levels[1].activeSelf);
        Assert.Equal(new Vector3(0, 0, 110), player.transform.position);

        // Going back should put the player at level 1's end, (0, 0, 20), reset the checkpoint to
        // level 1's start and leave the Rigidbody non-kinematic.
        transition.PreviousLevel();
        Assert.True(transition.levels[0].activeSelf && !transition.levels[1].activeSelf);
        Assert.Equal(first.endPoint.position, player.transform.position);
        Assert.Same(first.startPoint, player.GetComponent<TeleportToCheckpoint>().checkpoint);
        Assert.Equal("Level 1", transition.text.text);
        Assert.False(player.GetComponent<Rigidbody>().isKinematic);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void PlayerIsSafeOnlyInsideAnActiveSafeZone()
    {
        GameObject player = World.Player(Vector3.zero);
        ActionControl playerAction = player.GetComponent<ActionControl>();
        GameObject zones = World.Child(null, "SafeZones", false);
        // Camp at the origin is active with range 3. ClosedCamp, at z = 20, is created inactive.
        World.Child(zones, "Camp").AddComponent<SafeZone>().range = 3;
        GameObject closedCamp = World.Child(zones, "ClosedCamp", false);
        closedCamp.transform.position = new Vector3(0, 0, 20);
        closedCamp.AddComponent<SafeZone>().range = 3;
        SafeZoneManager manager = zones.AddComponent<SafeZoneManager>();
        // The manager checks this player every 0.1.
        manager.player = player.transform;
        manager.updateRate = 0.1f;
        zones.SetActive(true);
        Host.Run(0.1f);
        Assert.True(playerAction.isSafe);

        // At z = 20 the player is within ClosedCamp's range, but that zone is inactive, so the
        // player is not safe until it is switched on.
        player.transform.position = new Vector3(0, 0, 20);
        Host.Run(0.2f);
        Assert.False(playerAction.isSafe);
        closedCamp.SetActive(true);
        Host.Run(0.2f);
        Assert.True(playerAction.isSafe);
        // At z = 10 the player is 10 from both zones, beyond range 3.
        player.transform.position = new Vector3(0, 0, 10);
        Host.Run(0.2f);
        Assert.False(playerAction.isSafe);
        Assert.Empty(Host.Exceptions);
    }
}
