/*
 * Exercises the player's controller end to end: movement and jumping, the melee combo, the
 * shuriken, weapon charge effects, the three skills with their cooldown UI, energy regeneration,
 * death and revive, hit reactions, and the damage formula. Every test starts from Player(), which
 * sets up a grounded player with crits turned off. Skills() adds the three skill definitions, and
 * Ui<T>() builds UI widgets. Animator states are run by hand through Play(), which calls a
 * StateMachineBehaviour's enter, update and exit the way the animator would. Every test ends by
 * asserting that Host recorded no exceptions.
 */
using System.Collections.Generic;
using Cinemachine;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Element = ItemProperties.ElementType;

/// <summary>Counts how often its object is switched on (a slash effect shown).</summary>
public class EnableCounter : MonoBehaviour
{
    /// <summary>
    /// This is how many times the object has been enabled. The combo test compares it with the
    /// swing number to confirm that each swing showed each slash effect once.
    /// </summary>
    public int enables;
    void OnEnable() { enables++; }
}

public class PlayerTests
{

    public PlayerTests()
    {
        Host.Reset();
    }

    /// <summary>The player standing on the ground, its energy regeneration effect set, with no crits.</summary>
    GameObject Player()
    {
        World.Ground();
        GameObject player = World.Player(Vector3.zero);
        // Setting CritChance to zero keeps the player's hits from rolling crits, so damage checks
        // can compare exact numbers.
        player.GetComponent<CharacterProperties>().CritChance = 0;
        // One frame runs before the player is handed back, so the components have already started
        // before any test reads them.
        Host.Step();
        return player;
    }

    static List<WeaponProperties.DmgForEachType> Damage(Element type, float percent)
    {
        // The list has a single entry: that element type at the given percent of the weapon's
        // damage. For example, (Physical, 100) is a plain full hit.
        return new List<WeaponProperties.DmgForEachType> { new WeaponProperties.DmgForEachType { type = type, damage = percent } };
    }

    static T Info<T>(Skill.SkillName name, float cooldown, float mpCost, GameObject effect) where T : SkillInfoWithMP
    {
        // The skill definition is created as a ScriptableObject asset in memory. The name, base
        // cooldown, energy cost and effect prefab are shared by all three skills.
        T info = ScriptableObject.CreateInstance<T>();
        info.skillName = name;
        info.originalCD = cooldown;
        info.mpCost = mpCost;
        info.skillPS = effect;
        return info;
    }

    /// <summary>The skill set the player prefab holds: Shadow Dash, Spectral Dagger, Knock Back, with SkillAtk on the buttons.</summary>
    SkillManager Skills(GameObject player)
    {
        GameObject dashEffect = World.Prefab("ShadowDashPS");
        dashEffect.AddComponent<ShadowDashPS1>().afterImage = World.Prefab("AfterImage", "AfterImage");
        dashEffect.AddComponent<DestroyObject>().enabled = false;
        // Shadow Dash has a 2 s cooldown and costs 20 energy. The later tests rely on these
        // numbers, for example energy falling from 100 to 80 after a dash.
        ShadowDashInfo dash = Info<ShadowDashInfo>(Skill.SkillName.ShadowDash, 2, 20, dashEffect);
        dash.dashDistance = 4;
        dash.dashSpeed = 20;
        dash.spawnShadowOffset = 0.5f;
        dash.atkRange = 1;
        // Each skill's damage list is 100% physical. The skill test relies on this to expect the
        // same hit from every skill.
        dash.dmgList = Damage(Element.Physical, 100);

        GameObject daggerEffect = World.Prefab("SpectralDaggerPS");
        Transform floatPoint = World.Child(daggerEffect, "FloatPoint").transform;
        floatPoint.localPosition = new Vector3(0, 0.5f, 0);
        GameObject model = World.Child(daggerEffect, "Dagger", false);
        model.transform.localPosition = floatPoint.localPosition;
        World.Child(model, "Tip");
        model.AddComponent<SphereCollider>().radius = 0.2f;
        model.GetComponent<SphereCollider>().isTrigger = true;
        // The dagger model starts at the float point and moves at speed 5. It carries a small
        // trigger sphere, which is what touches enemies.
        SpectralDaggerPS2 modelDagger = model.AddComponent<SpectralDaggerPS2>();
        modelDagger.floatPoint = floatPoint;
        modelDagger.guide = World.Child(daggerEffect, "Guide").transform;
        modelDagger.moveSpeed = 5;
        SpectralDaggerPS1 daggers = daggerEffect.AddComponent<SpectralDaggerPS1>();
        daggers.spectralModelDaggers = new List<SpectralDaggerPS2> { modelDagger };
        daggers.tailModel = World.Prefab("Tail");
        daggers.tailModel.AddComponent<SpectralDaggerPS3>();
        // Spectral Dagger has a 3 s cooldown and costs 10 energy.
        SpectralDaggerInfo dagger = Info<SpectralDaggerInfo>(Skill.SkillName.SpectralDagger, 3, 10, daggerEffect);
        dagger.flyDistance = 5;
        dagger.dmgList = Damage(Element.Physical, 100);

        GameObject knockEffect = World.Prefab("KnockBackPS");
        knockEffect.AddComponent<KnockBackPS1>();
        knockEffect.AddComponent<DestroyObject>().enabled = false;
        // Knock Back has a 4 s cooldown and costs 30 energy, and it has a range of 3.
        KnockBackInfo knock = Info<KnockBackInfo>(Skill.SkillName.KnockBack, 4, 30, knockEffect);
        knock.atkRange = 3;
        knock.pushBackPower = 100;
        knock.dmgList = Damage(Element.Physical, 100);

        // While a GameObject is inactive, Unity does not run Awake or OnEnable for components
        // added to it. Switching the player off first means skillInfoList is already filled when
        // SkillManager and SkillAtk start.
        player.SetActive(false);
        SkillManager manager = player.AddComponent<SkillManager>();
        manager.skillInfoList = new List<SkillInfo> { dash, dagger, knock };
        player.AddComponent<SkillAtk>();
        player.SetActive(true);
        return manager;
    }

    /// <summary>Runs animator states as the controller would, calling eachFrame after every update.</summary>
    static void Play(Animator animator, float seconds, System.Action eachFrame, params StateMachineBehaviour[] states)
    {
        // Normalized time is 0 on enter and 1 on exit, mirroring how a state begins and ends.
        foreach (StateMachineBehaviour state in states) state.OnStateEnter(animator, Host.StateInfo(0), 0);
        // The loop steps in 0.02 s frames and passes t / seconds as normalized time. The 1e-4
        // margin keeps the last frame when float addition lands just above the limit, for example
        // 0.4 s giving all 20 frames.
        for (float t = 0.02f; t <= seconds + 1e-4f; t += 0.02f)
        {
            Host.Step();
            foreach (StateMachineBehaviour state in states) state.OnStateUpdate(animator, Host.StateInfo(t / seconds), 0);
            // The callback runs after every frame, so a test can watch values that only last for
            // part of the state.
            if (eachFrame != null) eachFrame();
        }
        foreach (StateMachineBehaviour state in states) state.OnStateExit(animator, Host.StateInfo(1), 0);
    }

    static GameObject DropBox(Vector3 position)
    {
        GameObject box = new GameObject("DropBox");
        box.tag = "DropBox";
        box.transform.position = position;
        box.AddComponent<BoxCollider>();
        box.AddComponent<DropBoxControl>();
        return box;
    }

    static T Ui<T>(out GameObject go) where T : MonoBehaviour
    {
        go = new GameObject(typeof(T).Name);
        // The object is created inactive so callers can fill the widget's fields before Unity runs
        // Awake and OnEnable. Each caller switches it on once its fields are set.
        go.SetActive(false);
        return go.AddComponent<T>();
    }

    [Fact]
    public void MoveAndJump()
    {
        GameObject player = Player();
        ActionControl action = player.GetComponent<ActionControl>();
        Animator animator = player.GetComponent<Animator>();
        Rigidbody body = player.GetComponent<Rigidbody>();
        Assert.True(action.grounded);

        GameObject enemy = World.Enemy(new Vector3(0, 0, 1.5f));
        player.AddComponent<MoveCollision>();
        action.SetMovement(1);
        // The enemy stands 1.5 ahead, and MoveCollision is expected to cancel the forward input,
        // leaving movement at 0.
        Host.Step();
        Assert.Equal(0f, action.GetMovement());
        enemy.transform.position = new Vector3(10, 0, 0);

        MovementControl movement = player.AddComponent<MovementControl>();
        movement.jumpPower = 500;
        movement.jumpFwdSpeed = 10;
        Host.SetAxis("Horizontal", -1);
        Host.Step();
        Assert.Equal(-1f, action.GetMovement());
        // A horizontal axis of -1 gives a movement of -1 and turns the player to face down the z
        // axis.
        Assert.Equal(-1f, player.transform.forward.z, 3);

        MoveSoundFXBehavior steps = ScriptableObject.CreateInstance<MoveSoundFXBehavior>();
        steps.rFootTime = 0.25f;
        steps.lFootTime = 0.75f;
        // A short left step ends as soon as it starts: it plays once in the cycle all the same.
        AudioSource leftStep = action.leftFootStep.GetComponent<AudioSource>();
        int leftSteps = 0;
        // The callback counts left footsteps and then stops the sound, so a second play within the
        // 0.4 s would show up as a count of 2.
        Play(animator, 0.4f, () => { if (leftStep.isPlaying) { leftSteps++; leftStep.Stop(); } }, steps);
        Assert.True(action.rightFootStep.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(1, leftSteps);

        Host.SetAxis("Horizontal", 1);
        Host.PressButton("Jump");
        Host.Step();
        // The test expects the jump to set an upward speed of exactly 10 on the frame the button
        // is pressed.
        Assert.Equal(10f, body.velocity.y, 3);
        Host.Run(0.2f);
        Assert.False(action.grounded);
        Assert.True(action.IsFall());
        Assert.True(body.velocity.z > 0);

        GameObject wall = new GameObject("Wall");
        wall.tag = "Block";
        wall.transform.position = player.transform.position;
        wall.AddComponent<BoxCollider>().size = new Vector3(4, 4, 4);
        Host.Run(0.04f);
        float airSpeed = body.velocity.z;
        Host.Run(0.1f);
        Assert.True(action.IsSideBlocked());
        // Once the player is blocked at the side, its forward air speed stays at the value it had
        // before the block.
        Assert.Equal(airSpeed, body.velocity.z);

        animator.SetInteger("AirAtk", 2);
        Play(animator, 0.1f, null, ScriptableObject.CreateInstance<LandingBehaviour>());
        // Landing clears the AirAtk counter that was set to 2 just before.
        Assert.Equal(0, animator.GetInteger("AirAtk"));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void MeleeComboHitsEnemyInFront()
    {
        GameObject player = Player();
        Animator animator = player.GetComponent<Animator>();
        Energy energy = player.GetComponent<Energy>();
        GameObject enemy = World.Enemy(new Vector3(0, 0, 1.5f));
        Health enemyHealth = enemy.GetComponent<Health>();
        GameObject box = DropBox(new Vector3(0, 0, -1));
        // A counter is attached to every slash effect in the player's list, so the test can count
        // how often each one switches on.
        List<EnableCounter> slashes = player.GetComponent<SlashFXContrainer>().slashFXList.ConvertAll(fx => fx.AddComponent<EnableCounter>());
        CinemachineBasicMultiChannelPerlin noise = player.GetComponent<CameraShake>().vCamL.GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>();

        HitSteakControl streak = Ui<HitSteakControl>(out GameObject streakUi);
        streak.player = player.transform;
        streak.x = World.Child(streakUi, "X", false);
        streak.text = streakUi.AddComponent<TextMeshProUGUI>();
        streakUi.SetActive(true);

        AtkBehaviour attack = ScriptableObject.CreateInstance<AtkBehaviour>();
        // The slash times, attack window and camera-shake window are normalized times within a 0.4
        // s swing. For example, shaking from 0.4 to 0.6 runs from 0.16 s to 0.24 s.
        attack.slashList = new List<AtkBehaviour.SlashAnimationPosition> { new AtkBehaviour.SlashAnimationPosition { slashIndex = 0, time = 0.2f }, new AtkBehaviour.SlashAnimationPosition { slashIndex = 1, time = 0.5f } };
        attack.atkList = new List<AtkBehaviour.AtkList> { new AtkBehaviour.AtkList { start = 0.3f, end = 0.6f } };
        attack.cameraShakeList = new List<AtkBehaviour.AtkList> { new AtkBehaviour.AtkList { start = 0.4f, end = 0.6f } };
        attack.sound = new AudioClip { name = "Swing" };

        // This takes 50 off a full bar of 100, which is why the 65 asserted below means the three
        // swings gained 15 energy in total.
        energy.SetCurrentValue(50);
        Host.SetAxis("NormalAtk", 1);
        Host.Step();
        Host.SetAxis("NormalAtk", 0);
        Assert.Equal(1, animator.GetInteger("Atk"));

        List<float> losses = new List<float>();
        for (int step = 1; step <= 3; step++)
        {
            float before = enemyHealth.CurrentValue;
            bool shook = false;
            // The callback records whether the camera noise reached amplitude 2 during the shake
            // window. The next asserts expect it to be back at 0 once the swing ends.
            Play(animator, 0.4f, () => shook |= noise.m_AmplitudeGain == 2, attack);
            losses.Add(before - enemyHealth.CurrentValue);
            Assert.True(shook);
            Assert.Equal(0f, noise.m_AmplitudeGain);
            Assert.All(slashes, slash => Assert.Equal(step, slash.enables));
            if (step == 1)
            {
                AudioSource swing = player.GetComponent<ActionControl>().rightSlashSound.GetComponent<AudioSource>();
                Assert.Equal("EnemyHit", swing.clip.name);
                Assert.True(swing.isPlaying);
                // The drop box sits 1 behind the player, yet the first swing is expected to have
                // destroyed it.
                Assert.True(box == null);
                Assert.InRange(enemy.GetComponent<Animator>().GetInteger("Hit"), 1, 2);
            }
            // The enemy stays at z 1.5 through the first two swings and only moves back after the
            // third.
            if (step < 3) Assert.Equal(1.5f, enemy.transform.position.z);
        }
        Assert.True(losses[0] > 0);
        // Each step of the combo scales the first swing's damage: 1.1 times for the second swing
        // and 1.2 times for the third.
        Assert.Equal(losses[0] * 1.1f, losses[1], 3);
        Assert.Equal(losses[0] * 1.2f, losses[2], 3);
        Assert.Equal(65f, energy.CurrentValue);
        Assert.True(streak.x.activeSelf);
        // The streak counter reads 3 after three hits, and its X marker hides once 3 s pass
        // without a hit.
        Assert.Equal("3", streak.text.text);

        Host.Run(0.2f);
        Assert.True(enemy.transform.position.z > 2);
        Host.Run(3f);
        Assert.False(streak.x.activeSelf);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void ShurikenFliesOutAndBackHittingEnemy()
    {
        GameObject player = Player();
        Energy energy = player.GetComponent<Energy>();
        GameObject enemy = World.Enemy(new Vector3(0, 0, 2));
        Health enemyHealth = enemy.GetComponent<Health>();
        GameObject shuriken = World.Prefab("Shuriken", "Shuriken");
        shuriken.AddComponent<Animation>();
        shuriken.AddComponent<SphereCollider>().isTrigger = true;
        ShurikenControl control = shuriken.AddComponent<ShurikenControl>();
        control.speed = 10;
        control.range = 3;
        control.energySteal = 5;
        control.stagger = true;
        ThrowShurikenBehaviour throwing = ScriptableObject.CreateInstance<ThrowShurikenBehaviour>();
        // The shuriken is thrown at half the throw state's normalized time.
        throwing.sequenceIndex = 3;
        throwing.start = 0.5f;
        throwing.shuriken = shuriken;

        energy.SetCurrentValue(50);
        Play(player.GetComponent<Animator>(), 0.1f, null, throwing);
        GameObject thrown = Assert.Single(GameObject.FindGameObjectsWithTag("Shuriken"));
        float farthest = 0, last = 0;
        // The loop follows the thrown shuriken until it is destroyed, with a 100-frame limit in
        // case it never is. It keeps the farthest z reached and the last z seen.
        for (int frame = 0; frame < 100 && thrown != null; frame++)
        {
            last = thrown.transform.position.z;
            farthest = Mathf.Max(farthest, last);
            Host.Step();
        }
        Assert.True(thrown == null);
        // The range is 3, so the turning point is expected between 3 and 3.5, and the shuriken is
        // gone again within 1 of where it started.
        Assert.InRange(farthest, 3f, 3.5f);
        Assert.InRange(last, -1f, 1f);

        float hit = enemy.GetComponent<CharacterProperties>().CalculateDmgWillTake(player.transform, null, Vector3.zero, player.GetComponent<EquipmentControl>().GetCombineDamageList());
        // Each hit steals 5 energy, so the count of hits is read from the energy gain. For
        // example, 60 energy means 2 hits.
        float hits = (energy.CurrentValue - 50) / control.energySteal;
        Assert.True(hits >= 1);
        // The test expects each shuriken hit to deal a third of a full hit, computed from the same
        // damage list.
        Assert.Equal(enemyHealth.MaxValue - hits * hit / 3, enemyHealth.CurrentValue, 3);
        Assert.InRange(enemy.GetComponent<Animator>().GetInteger("Hit"), 1, 2);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void ChargeEffectSitsOnEquippedWeapon()
    {
        GameObject player = Player();
        Animator animator = player.GetComponent<Animator>();
        Transform weapon = player.GetComponent<EquipmentControl>().rightWeapon;
        GameObject effect = World.Prefab("ChargeFX");
        DestroyObject timer = effect.AddComponent<DestroyObject>();
        timer.enabled = false;
        timer.delay = 0.5f;
        ChargeWeaponFXBehaviour charge = ScriptableObject.CreateInstance<ChargeWeaponFXBehaviour>();
        charge.weaponFX = effect;
        charge.start = 0.5f;

        Transform leftWeapon = player.GetComponent<EquipmentControl>().leftWeapon;
        int idle = weapon.childCount;
        animator.SetInteger("Hit", 4);
        int before = -1;
        // The child count is captured on the first frame, before the effect's start time of 0.5.
        // This shows that the effect appears partway through the state, not on entry.
        Play(animator, 0.4f, () => { if (before < 0) before = weapon.childCount; }, charge);
        Assert.Equal(idle, before);
        Assert.Equal(idle + 1, weapon.childCount);
        // One charge effect is attached to each weapon, at that weapon's own position.
        Assert.Equal(weapon.position, weapon.GetChild(idle).position);
        Assert.Equal(leftWeapon.position, leftWeapon.GetChild(idle).position);
        Assert.Equal(0, animator.GetInteger("Hit"));
        // After the 0.5 s delay set on the DestroyObject timer, the effects are gone from both
        // weapons.
        Host.Run(0.6f);
        Assert.Equal(idle, weapon.childCount);
        Assert.Equal(idle, leftWeapon.childCount);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void SkillsCastOnButtonsWithCooldownShown()
    {
        GameObject player = Player();
        SkillManager manager = Skills(player);
        Animator animator = player.GetComponent<Animator>();
        Energy energy = player.GetComponent<Energy>();
        Health health = player.GetComponent<Health>();
        // Level 3 unlocks all three skills. The gate test below shows that at level 1 neither
        // Skill2 nor Skill3 starts.
        player.GetComponent<CharacterProperties>().CurrentLevel = 3;
        GameObject enemy = World.Enemy(new Vector3(0, 0, 2));
        Health enemyHealth = enemy.GetComponent<Health>();
        GameObject box = DropBox(new Vector3(0, 0, 3));
        // Each skill does 100% of the sword's 20 + str 10%, less the enemy's armor 5 against level 3.
        float hit = 22f * 150 / 155;
        CoolDownUI coolDown = Ui<CoolDownUI>(out GameObject coolDownUi);
        coolDown.skill = manager;
        coolDown.cdText = coolDownUi.AddComponent<TextMeshProUGUI>();
        coolDown.shade = coolDownUi.AddComponent<Image>();
        coolDownUi.SetActive(true);
        SkillCDUpdater updater = Ui<SkillCDUpdater>(out GameObject updaterUi);
        updater.skillManager = manager;
        updater.text = updaterUi.AddComponent<TextMeshProUGUI>();
        updaterUi.SetActive(true);

        Host.PressButton("Skill1");
        Host.Step();
        Assert.Equal(1, animator.GetInteger("Skill"));
        // The dash costs 20, so energy falls from 100 to 80.
        Assert.Equal(80f, energy.CurrentValue);
        Host.Run(0.3f);
        // The dash distance is 4, so the player ends between z 4 and 4.5, which is past the enemy
        // at z 2.
        Assert.InRange(player.transform.position.z, 4f, 4.5f);
        // The ShadowDashExe component is removed once the dash ends, and the Skill parameter goes
        // back to 0.
        Assert.True(player.GetComponent<ShadowDashExe>() == null);
        Assert.Equal(0, animator.GetInteger("Skill"));
        Assert.True(GameObject.FindGameObjectsWithTag("AfterImage").Length >= 2);
        Assert.Equal(hit, enemyHealth.MaxValue - enemyHealth.CurrentValue, 3);
        Assert.True(box == null);
        Assert.InRange(coolDown.shade.fillAmount, 0.5f, 1f);
        Assert.Equal("2", coolDown.cdText.text);
        Assert.Equal(manager.CurrentCDSkill(Skill.SkillName.ShadowDash).ToString(), updater.text.text);

        // After the dash the player stands beyond the enemy, so turning to face back along z is
        // what points the dagger at it.
        player.transform.rotation = Quaternion.Euler(0, 180, 0);
        Host.PressButton("Skill2");
        Host.Step();
        Assert.Equal(2, animator.GetInteger("Skill"));
        SpectralDaggerSpinAnimationBehavior spin = ScriptableObject.CreateInstance<SpectralDaggerSpinAnimationBehavior>();
        spin.skillName = Skill.SkillName.SpectralDagger;
        spin.executeTime = 0.5f;
        Play(animator, 0.2f, null, spin);
        // The dagger costs 10 more, leaving 70.
        Assert.Equal(70f, energy.CurrentValue);
        Host.Run(0.5f);
        Assert.Equal(2 * hit, enemyHealth.MaxValue - enemyHealth.CurrentValue, 3);

        // Half an HP short: the 1 HP heal fills the bar and no more.
        health.CurrentValue = health.MaxValue - 0.5f;
        Host.PressButton("Skill3");
        Host.Step();
        Assert.Equal(3, animator.GetInteger("Skill"));
        KnockBackSkillBehaviour knock = ScriptableObject.CreateInstance<KnockBackSkillBehaviour>();
        knock.skillName = Skill.SkillName.KnockBack;
        knock.executeTime = 0.5f;
        SkillBehavior sound = ScriptableObject.CreateInstance<SkillBehavior>();
        sound.sound = new AudioClip { name = "KnockBackSound" };
        sound.volume = 0.7f;
        Play(animator, 0.2f, null, knock, sound);
        // The sound is expected on the player's last child, which holds the AudioSource that
        // SkillBehavior played with this clip and volume.
        AudioSource holder = player.transform.GetChild(player.transform.childCount - 1).GetComponent<AudioSource>();
        Assert.Equal("KnockBackSound", holder.clip.name);
        Assert.Equal(0.7f, holder.volume);
        Assert.True(holder.isPlaying);
        Assert.Equal(3 * hit, enemyHealth.MaxValue - enemyHealth.CurrentValue, 3);
        Assert.Equal(health.MaxValue, health.CurrentValue);
        // Knock Back costs 30, so energy goes from 70 to 40.
        Assert.Equal(40f, energy.CurrentValue);
        Assert.True(enemy.transform.position.z < 2);

        Host.Run(2.2f);
        Assert.True(holder == null);
        // Once every cooldown has run out, the cooldown UI shows empty text and no shade.
        Assert.Equal("", coolDown.cdText.text);
        Assert.Equal(0f, coolDown.shade.fillAmount);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void EnergyRegeneratesAfterStandingStill()
    {
        GameObject player = Player();
        Skills(player);
        Energy energy = player.GetComponent<Energy>();
        EnergyUpdater bar = Ui<EnergyUpdater>(out GameObject barUi);
        barUi.AddComponent<Slider>();
        bar.barInfo = energy;
        bar.text = barUi.AddComponent<TextMeshProUGUI>();
        barUi.SetActive(true);

        Host.PressButton("Skill1");
        Host.Run(0.5f);
        Host.Run(1.5f);
        // The dash left energy at 80, and after 2 s of standing still it has not yet regenerated.
        Assert.Equal(80f, energy.CurrentValue);
        Host.Run(0.4f);
        // Within the next 0.4 s, one regeneration of 5 has happened and a single EnergyRegen
        // effect has been spawned. The bar and text follow the new value.
        Assert.Equal(85f, energy.CurrentValue);
        Assert.Single(GameObject.FindGameObjectsWithTag("EnergyRegen"));
        Assert.Equal(85f, barUi.GetComponent<Slider>().value);
        Assert.Equal("85/100", bar.text.text);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void DeathTeleportsToCheckpointAndReviveRestores()
    {
        GameObject player = Player();
        ActionControl action = player.GetComponent<ActionControl>();
        Animator animator = player.GetComponent<Animator>();
        Health health = player.GetComponent<Health>();
        Energy energy = player.GetComponent<Energy>();
        MeleeAtkControl melee = player.GetComponent<MeleeAtkControl>();
        TeleportToCheckpoint teleport = player.GetComponent<TeleportToCheckpoint>();
        teleport.checkpoint.position = new Vector3(5, 0, 0);

        // A hit of a fifth of max HP gives the heavy reaction, which sets Hit to 100.
        action.SetHitReaction(health.MaxValue * 0.2f);
        Assert.Equal(100, animator.GetInteger("Hit"));
        energy.SetCurrentValue(60);
        // This takes 500 off the health bar. That is more than it holds, so health bottoms out at
        // 0 instead of going negative, and the player dies.
        health.SetCurrentValue(500);
        Assert.Equal(0f, health.CurrentValue);
        Assert.True(action.Dead);
        AudioSource voice = player.GetComponent<AudioSource>();
        Assert.Equal("PlayerDeath", voice.clip.name);
        Assert.True(voice.isPlaying);
        // On death the melee attack and health are switched off, while ActionControl stays
        // enabled.
        Assert.False(melee.enabled);
        Assert.False(health.enabled);
        Assert.True(action.enabled);

        Host.Run(3.9f);
        // The teleport happens after 3.9 s and by 4.1 s: the player is still at the origin at the
        // first check and at the checkpoint at the second.
        Assert.Equal(Vector3.zero, player.transform.position);
        Host.Run(0.2f);
        Assert.Equal(new Vector3(5, 0, 0), player.transform.position);
        Assert.False(teleport.enabled);

        Play(animator, 0.1f, null, ScriptableObject.CreateInstance<ReviveBehavior>());
        Assert.False(action.Dead);
        Assert.Equal(health.MaxValue, health.CurrentValue);
        // Reviving refills health and energy and turns melee and health back on. The teleport
        // component and camera shake stay off.
        Assert.Equal(100f, energy.CurrentValue);
        Assert.True(melee.enabled && health.enabled);
        Assert.False(teleport.enabled);
        Assert.False(player.GetComponent<CameraShake>().enabled);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void DamageRulesArmorResistanceLevelAndCrit()
    {
        GameObject player = Player();
        CharacterProperties target = player.GetComponent<CharacterProperties>();
        Transform attacker = World.Enemy(new Vector3(0, 0, 5)).transform;
        CharacterProperties attackerStat = attacker.GetComponent<CharacterProperties>();
        attackerStat.CritChance = 0;
        target.Armor = 40;

        // The enemy's claw gives 10 + 5% = 10.5; armor 40 + str 10 = 50 takes half at level 1, a third at level 2.
        Assert.Equal(5.25f, target.CalculateDmgWillTake(attacker, null, Vector3.zero, null), 3);
        attackerStat.CurrentLevel = 2;
        Assert.Equal(7f, target.CalculateDmgWillTake(attacker, null, Vector3.zero, null), 3);
        attackerStat.CurrentLevel = 1;

        target.ElementalResList.Find(res => res.resType == Element.Fire).percent = 45;
        // A fire resistance of 45 lowers the fire hit. The physical hit below keeps the plain
        // 5.25.
        Assert.Equal(1.05f, target.CalculateDmgWillTake(attacker, null, Vector3.zero, Damage(Element.Fire, 100)), 3);
        Assert.Equal(5.25f, target.CalculateDmgWillTake(attacker, null, Vector3.zero, Damage(Element.Physical, 100)), 3);
        // Ignoring armor leaves all-resistance: intell 5 gives 0.5, 0.5 / 5.5 of the damage.
        Assert.Equal(9.545f, target.CalculateDmgWillTake(attacker, null, Vector3.zero, Damage(Element.Physical, 100), true), 3);
        // Passing false gives the same result as leaving the flag out.
        Assert.Equal(5.25f, target.CalculateDmgWillTake(attacker, null, Vector3.zero, Damage(Element.Physical, 100), false), 3);
        // With no attacker the damage is 0.
        Assert.Equal(0f, target.CalculateDmgWillTake(null, null, Vector3.zero, null));

        // The crit roll and its scale are the attacker's, not the target's.
        target.CritChance = 100;
        target.CritDmg = 300;
        Assert.Equal(5.25f, target.CalculateDmgWillTake(attacker, null, Vector3.zero, null), 3);
        attackerStat.CritChance = 100;
        Assert.Equal(5.25f * 1.5f, target.CalculateDmgWillTake(attacker, null, Vector3.zero, null), 3);
        Assert.Equal(5.25f * 1.5f, target.CalculateDmgWillTake(attacker, null, Vector3.zero, Damage(Element.Physical, 100), false), 3);
        // The crit flag is read once and then cleared. The first call reports the crit and the
        // second reports none.
        player.GetComponent<Health>().GetIsCrit(out bool crit);
        Assert.True(crit);
        player.GetComponent<Health>().GetIsCrit(out crit);
        Assert.False(crit);
    }

    [Fact]
    public void SkillGatesLevelHitEnergyAndCooldown()
    {
        GameObject player = Player();
        SkillManager manager = Skills(player);
        Animator animator = player.GetComponent<Animator>();
        Energy energy = player.GetComponent<Energy>();
        CharacterProperties stat = player.GetComponent<CharacterProperties>();

        foreach (string button in new[] { "Skill2", "Skill3" })
        {
            Host.PressButton(button);
            Host.Step();
        }
        // At level 1, Skill2 and Skill3 are both refused.
        Assert.Equal(0, animator.GetInteger("Skill"));
        stat.CurrentLevel = 2;
        Host.PressButton("Skill3");
        Host.Step();
        // Level 2 is enough for Knock Back.
        Assert.Equal(3, animator.GetInteger("Skill"));
        animator.SetInteger("Skill", 0);

        // While a hit reaction is playing, a skill button is ignored.
        animator.SetInteger("Hit", 1);
        Host.PressButton("Skill1");
        Host.Step();
        Assert.Equal(0, animator.GetInteger("Skill"));
        animator.SetInteger("Hit", 0);
        // This leaves 15 energy, which is below the dash's cost of 20, so the press is refused.
        energy.SetCurrentValue(85);
        Host.PressButton("Skill1");
        Host.Step();
        Assert.Equal(0, animator.GetInteger("Skill"));

        // A collider off the Map layer holds the caster where it stands: the dash ends all the same.
        energy.ResetCurrentValue();
        Host.PressButton("Skill1");
        // The loop resets the position before each of the 25 frames, so the dash can never cover
        // its distance.
        for (int i = 0; i < 25; i++, Host.Step()) player.transform.position = Vector3.zero;
        Assert.True(player.GetComponent<ShadowDashExe>() == null);
        Assert.Equal(80f, energy.CurrentValue);
        Host.PressButton("Skill1");
        Host.Step();
        Assert.Equal(0, animator.GetInteger("Skill"));
        // Calling ExecuteSkill directly during the cooldown leaves energy at 80.
        manager.skills[0].ExecuteSkill();
        Assert.Equal(80f, energy.CurrentValue);
        // Once the 2 s cooldown has passed, the button starts the dash again.
        Host.Run(2f);
        Host.PressButton("Skill1");
        Host.Step();
        Assert.Equal(1, animator.GetInteger("Skill"));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void HitReactionThresholdsAndRepeatedDeath()
    {
        GameObject player = Player();
        ActionControl action = player.GetComponent<ActionControl>();
        Animator animator = player.GetComponent<Animator>();
        Health health = player.GetComponent<Health>();

        // 10 percent of max HP plays a light reaction, twice that the heavy one, less none.
        action.SetHitReaction(health.MaxValue * 0.099f);
        // A hit of just under 10% of max HP gives no reaction, 10% up to just under 20% picks a
        // light reaction from 1 to 3, and 20% gives the heavy 100.
        Assert.Equal(0, animator.GetInteger("Hit"));
        action.SetHitReaction(health.MaxValue * 0.1f);
        Assert.InRange(animator.GetInteger("Hit"), 1, 3);
        action.SetHitReaction(health.MaxValue * 0.199f);
        Assert.InRange(animator.GetInteger("Hit"), 1, 3);
        action.SetHitReaction(health.MaxValue * 0.2f);
        Assert.Equal(100, animator.GetInteger("Hit"));

        // Taking the whole of max HP kills the player.
        health.SetCurrentValue(health.MaxValue);
        AudioSource voice = player.GetComponent<AudioSource>();
        voice.Stop();
        health.SetCurrentValue(1);
        // Further damage while dead does not play the death voice again.
        Assert.False(voice.isPlaying);
        Host.Run(4.1f);
        player.transform.position = new Vector3(1, 0, 0);
        Host.Run(4.1f);
        // After the first teleport, a second 4.1 s wait does not move the player again.
        Assert.Equal(new Vector3(1, 0, 0), player.transform.position);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void EnergyRegenWaitsForStillnessAndStopsAtMax()
    {
        GameObject player = Player();
        ActionControl action = player.GetComponent<ActionControl>();
        Energy energy = player.GetComponent<Energy>();

        energy.SetCurrentValue(50);
        Host.Run(1.5f);
        action.SetMovement(1);
        Host.Step();
        action.SetMovement(0);
        // The movement input resets the wait, so 1.9 s later energy is still at 50.
        Host.Run(1.9f);
        Assert.Equal(50f, energy.CurrentValue);
        Host.Run(0.2f);
        // Within the next 0.2 s, one regeneration of 5 happens.
        Assert.Equal(55f, energy.CurrentValue);

        action.SetAtking(true);
        Host.Run(3f);
        // While attacking, energy does not regenerate.
        Assert.Equal(55f, energy.CurrentValue);
        action.SetAtking(false);
        Host.Run(8f);
        // Regeneration stops at the maximum. Being 45 short takes nine gains of 5, reaching
        // exactly 100.
        Assert.Equal(100f, energy.CurrentValue);
        Assert.Empty(Host.Exceptions);
    }
}
