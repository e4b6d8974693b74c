/*
 * Plays scripted scenes against the game's components. Each test builds objects with World and the
 * helpers below, most of them inactive so every field is set before the first Awake. It then
 * switches them on, advances time and input through Host, and checks the resulting state. The
 * quest tests share one pattern: a QuestManager panel from Manager, quests from NewQuest, an NPC
 * from Npc that assigns them on Interact, and Shown to read an entry's progress text. Every test
 * ends by asserting that Host.Exceptions is empty, so an error thrown inside any component also
 * fails the test.
 */
using System;
using System.Collections.Generic;
using Cinemachine;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class WorldTests
{
    /// <summary>Holds prefab templates: active themselves, so copies come out active, but switched off here.</summary>
    readonly GameObject prefabs;

    /// <summary>
    /// xUnit creates a new instance of the class for each test, so the Host reset and a fresh
    /// prefab holder come before every test.
    /// </summary>
    public WorldTests()
    {
        Host.Reset();
        // Quest entries, reward potions, the ice sphere, the teleport circle and the zombie are
        // parented under this inactive holder. They never show in a FindGameObjectsWithTag search,
        // which returns only active objects, so the tests find only the active copies.
        prefabs = World.Child(null, "Prefabs", false);
    }

    /// <summary>
    /// Made inactive before anything is added, so the caller can add and configure components with
    /// none of them waking until it calls SetActive(true). The position defaults to the origin.
    /// </summary>
    static GameObject Inactive(string name, Vector3 position = default)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        go.transform.position = position;
        return go;
    }

    static QuestManager Manager()
    {
        GameObject panel = new GameObject("QuestPanel");
        // The panel sits at the origin. With 40 px tall entries, the stack test expects the first
        // two entries centred at y = -20 and y = -60, one below the other from y = 0.
        panel.AddComponent<RectTransform>().sizeDelta = new Vector2(300, 600);
        QuestManager manager = panel.AddComponent<QuestManager>();
        // Starts empty because the tests read manager.quests directly and expect nothing in it
        // until an NPC or container assigns a quest.
        manager.quests = new List<Quest>();
        return manager;
    }

    /// <summary>
    /// Builds a Quest with one QuestNode per step string, in the order given. Its UI entry and its
    /// reward potion are both templates under the inactive holder.
    /// </summary>
    Quest NewQuest(string name, params string[] steps)
    {
        // The tests rely on this layout: child 0 is Title and child 1 is Progress, which Shown
        // reads.
        GameObject entry = World.Rect(prefabs, "QuestEntry", new Vector2(0, 0), new Vector2(300, 40));
        entry.AddComponent<QuestDetail>();
        World.Child(entry, "Title").AddComponent<TextMeshProUGUI>();
        World.Child(entry, "Progress").AddComponent<TextMeshProUGUI>();
        GameObject reward = World.Child(prefabs, "Potion");
        // Tagged Item so a test can find the dropped reward. Because the template stays inactive,
        // a single match is expected to be the copy placed at the player.
        reward.tag = "Item";
        Quest quest = new Quest { questName = name, questUI = entry, rewardItem = new List<GameObject> { reward }, questNodes = new List<QuestNode>() };
        foreach (string step in steps) quest.questNodes.Add(new QuestNode { requirement = step });
        return quest;
    }

    /// <summary>
    /// Reads the Progress text of the entry at the given index under the manager. When Quest A ends
    /// in the stack test, Quest B's entry becomes index 0 and this returns "Only step".
    /// </summary>
    static string Shown(QuestManager manager, int entry = 0)
    {
        return manager.transform.GetChild(entry).GetChild(1).GetComponent<TextMeshProUGUI>().text;
    }

    /// <summary>
    /// Every line lasts one second, which is why the tests advance by about 1 s to reach the next
    /// line.
    /// </summary>
    static DialogManager.Dialog Line(string text) { return new DialogManager.Dialog { dialog = text, lifeTime = 1 }; }

    /// <summary>An NPC as its scene object holds it, still inactive: talk zone, highlight, dialog panel, quest giver.</summary>
    static GameObject Npc(QuestManager manager, Quest quest)
    {
        // Left inactive so each test can add its own listener before DialogManager,
        // InteractionTrigger and QuestContainer wake.
        GameObject npc = Inactive("Npc");
        npc.AddComponent<Animator>();
        npc.AddComponent<AudioSource>();
        BoxCollider zone = npc.AddComponent<BoxCollider>();
        zone.isTrigger = true;
        // A 4 m cube centred on the NPC extends 2 m each way. A player at z = 1 is inside it, and
        // one at z = 20 is well outside, which is how the tests enter and leave the talk zone.
        zone.size = new Vector3(4, 4, 4);
        // With two talk animations, the dialog test expects the Talk parameter to be 1 or 2 while
        // the player is near.
        npc.AddComponent<InteractionTrigger>().numOfInteractAnimations = 2;
        // The highlight starts off. The tests expect it on while the player is inside the zone and
        // off again once the player leaves.
        World.Child(npc, "Body").AddComponent<Outline>().enabled = false;
        DialogManager dialog = npc.AddComponent<DialogManager>();
        dialog.conversationUI = World.Child(null, "ConversationUI", false);
        dialog.conversationAvatar = World.Child(dialog.conversationUI, "Avatar");
        dialog.conversationAvatar.AddComponent<RawImage>();
        dialog.texture = new RenderTexture();
        dialog.text = World.Child(dialog.conversationUI, "Text").AddComponent<TextMeshPro>();
        dialog.dialogs = new List<DialogManager.Dialog> { Line("Hello"), Line("Help me"), Line("Thank you") };
        // With this set to 2, the tests see "Hello" and "Help me" during normal talk and "Thank
        // you" only once a quest is finished.
        dialog.normalTextNumber = 2;
        QuestContainer container = npc.AddComponent<QuestContainer>();
        container.questManager = manager;
        container.quests = new List<Quest> { quest };
        return npc;
    }

    /// <summary>
    /// Makes two inactive herbs and lets the caller attach its own quest's pick-up script to each,
    /// so one helper serves both herb quests. The count matches the listeners' maxHerb of 2.
    /// </summary>
    static List<GameObject> Herbs(Action<GameObject> pick)
    {
        List<GameObject> herbs = new List<GameObject>();
        for (int i = 0; i < 2; i++)
        {
            herbs.Add(World.Child(null, "Herb", false));
            pick(herbs[i]);
        }
        return herbs;
    }

    /// <summary>The cat as its prefab holds it, inactive, with the ice sphere skill.</summary>
    GameObject Cat(GameObject player, Vector3 position)
    {
        // Left inactive for the caller. The follow test activates it at once, while the rescue
        // test expects the cage script to reveal it only after the guard is dealt with.
        GameObject cat = Inactive("Cat", position);
        cat.tag = "Cat";
        cat.AddComponent<Animator>();
        cat.AddComponent<Rigidbody>();
        cat.AddComponent<SphereCollider>();
        cat.AddComponent<AudioSource>();
        CatBehavior follow = cat.AddComponent<CatBehavior>();
        follow.player = player.transform;
        follow.walkSpeed = 2;
        follow.runSpeed = 10;
        follow.walkDistance = 2;
        follow.runDistance = 5;
        // The follow test starts the cat 4 m back and expects it to walk and then settle about 2 m
        // behind. When the player jumps 100 m, one step later it expects the cat beyond z = 80. A
        // runSpeed of 10 cannot cover that in one frame, so a distance above 30 has to move the
        // cat at once.
        follow.teleportDistance = 30;
        follow.meow = World.Child(cat, "Meow", false);
        cat.AddComponent<RandomPlaySound>().updateRate = 1;
        CatSkillAtk atk = cat.AddComponent<CatSkillAtk>();
        atk.atkRange = 5;
        atk.atkRate = 1;
        atk.atkPoint = World.Child(cat, "AtkPoint").transform;
        IceScatterSphereInfo info = ScriptableObject.CreateInstance<IceScatterSphereInfo>();
        info.skillName = Skill.SkillName.IceScatterSphere;
        info.distance = 6;
        info.speed = 4;
        info.atkRange = 2;
        info.atkRate = 0.5f;
        info.dmgList = new List<WeaponProperties.DmgForEachType> { new WeaponProperties.DmgForEachType { type = ItemProperties.ElementType.Cold, damage = 50 } };
        info.skillPS = World.Child(prefabs, "IceSphere");
        // The effect template carries a control that points back at this same info, so every copy
        // made from it reads the 50 cold damage and the range and rate set above.
        info.skillPS.AddComponent<IceScatterSphereControl>().skillInfo = info;
        cat.AddComponent<SkillManager>().skillInfoList = new List<SkillInfo> { info };
        return cat;
    }

    /// <summary>
    /// Holds the key down across one Host.Step and up across the next, so a script sees the press
    /// and the release on separate steps.
    /// </summary>
    static void Press(KeyCode key)
    {
        Host.PressKey(key);
        Host.Step();
        Host.ReleaseKey(key);
        Host.Step();
    }

    [Fact]
    public void TutorialHintsTakeTurnsAndMoveThenJumpStartsTheSpawner()
    {
        // Inactive so both tutorial components receive their lists and references before they
        // wake.
        GameObject tutorial = Inactive("Tutorial");
        TutorialControl hints = tutorial.AddComponent<TutorialControl>();
        GameObject moveHint = World.Child(null, "MoveHint", false);
        GameObject jumpHint = World.Child(null, "JumpHint", false);
        hints.tutorials = new List<TutorialControl.TutorialWithTimer>
        {
            new TutorialControl.TutorialWithTimer { tutorial = moveHint, lifeTime = 2 },
            new TutorialControl.TutorialWithTimer { tutorial = jumpHint, lifeTime = 3 }
        };
        hints.confiner = World.Child(null, "Confiner");
        TutorialManager steps = tutorial.AddComponent<TutorialManager>();
        steps.popUps = new[] { World.Child(null, "PressAD", false), World.Child(null, "PressSpace", false), World.Child(null, "Fight", false) };
        steps.spawner = World.Child(null, "Spawner", false);
        tutorial.SetActive(true);

        // At 1.9 s the move hint, with a lifeTime of 2, is still hidden while the first pop-up is
        // already up. Space is not the key this pop-up waits for, so it stays.
        Host.Run(1.9f);
        Assert.False(moveHint.activeSelf);
        Assert.True(steps.popUps[0].activeSelf);
        Press(KeyCode.Space);
        Assert.True(steps.popUps[0].activeSelf);
        Host.Run(0.2f);
        Assert.True(moveHint.activeSelf);
        // D is a move key, so pop-up 0 gives way to pop-up 1. The spawner stays off until the jump
        // step is done.
        Press(KeyCode.D);
        Assert.False(steps.popUps[0].activeSelf);
        Assert.True(steps.popUps[1].activeSelf);
        Assert.False(steps.spawner.activeSelf);
        // Space now completes the jump step, and the fight pop-up and the spawner come on
        // together.
        Press(KeyCode.Space);
        Assert.True(steps.popUps[2].activeSelf);
        Assert.True(steps.spawner.activeSelf);
        // Three more seconds hand over from the move hint to the jump hint. Three after that the
        // list is finished: the confiner is off and TutorialControl has disabled itself.
        Host.Run(3f);
        Assert.False(moveHint.activeSelf);
        Assert.True(jumpHint.activeSelf);
        Host.Run(3f);
        Assert.False(jumpHint.activeSelf);
        Assert.False(hints.confiner.activeSelf);
        Assert.False(hints.enabled);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void CameraTurnsWithTheDirectionFollowsThePlayerAndShakes()
    {
        GameObject player = World.Player(Vector3.zero);
        CameraShake shake = player.GetComponent<CameraShake>();
        GameObject rig = Inactive("CameraRig");
        CameraFollow follow = rig.AddComponent<CameraFollow>();
        follow.vCamR = shake.vCamR;
        follow.vCamL = shake.vCamL;
        rig.AddComponent<CameraInfoControl>().target = player.transform;
        rig.SetActive(true);
        // One step after activation, the right virtual camera holds priority 1 and the left holds
        // 0.
        Host.Step();
        Assert.Equal(1, follow.vCamR.Priority);
        Assert.Equal(0, follow.vCamL.Priority);

        // One step of Horizontal -1 is expected to swap the priorities. With the axis back at 0,
        // the next step is expected to put the rig exactly on the player's new position.
        Host.SetAxis("Horizontal", -1);
        Host.Step();
        Host.SetAxis("Horizontal", 0);
        player.transform.position = new Vector3(0, 1, -3);
        Host.Step();
        Assert.Equal(1, follow.vCamL.Priority);
        Assert.Equal(0, follow.vCamR.Priority);
        Assert.Equal(new Vector3(0, 1, -3), rig.transform.position);

        CinemachineBasicMultiChannelPerlin left = shake.vCamL.GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>();
        CinemachineBasicMultiChannelPerlin right = shake.vCamR.GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>();
        // Enabling CameraShake is expected to write the gains set in World.Player into the
        // cameras' noise components, and disabling it to return both amplitudes to 0.
        shake.enabled = true;
        Assert.Equal(2, left.m_AmplitudeGain);
        Assert.Equal(1, right.m_FrequencyGain);
        shake.enabled = false;
        Assert.Equal(0, left.m_AmplitudeGain);
        Assert.Equal(0, right.m_AmplitudeGain);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void TalkingToAnNpcPlaysTheDialogAndAssignsTheQuest()
    {
        QuestManager manager = Manager();
        GameObject npc = Npc(manager, NewQuest("Quest 1", "Find the shrine"));
        // The listener starts disabled, and the test expects the Interact to enable it.
        npc.AddComponent<QuestListener>().enabled = false;
        npc.SetActive(true);
        GameObject avatar = Inactive("AvatarModel");
        avatar.AddComponent<Animator>();
        AvatarRandomAnimation idle = avatar.AddComponent<AvatarRandomAnimation>();
        idle.numberOfAnimation = 3;
        idle.interval = 0.5f;
        avatar.SetActive(true);
        GameObject avatarCamera = new GameObject("AvatarCamera");
        avatarCamera.transform.position = new Vector3(0, 0, 2);
        // The camera at z = 2 looks at the avatar at the origin, so its forward z is expected to
        // be -1.
        avatarCamera.AddComponent<AvatarCamControl>().lookAt = avatar.transform;
        GameObject player = World.Player(new Vector3(0, 0, 1));
        // A few frames with the player at z = 1 let the trigger notice the player: talk animation
        // and highlight, but no quest until Interact.
        Host.Run(0.04f);
        Animator anim = npc.GetComponent<Animator>();
        Assert.InRange(anim.GetInteger("Talk"), 1, 2);
        Assert.True(npc.GetComponentInChildren<Outline>().enabled);
        Assert.Empty(manager.quests);

        // A single Interact is expected to open the conversation with "Hello", put the render
        // texture on the avatar image, enable the listener, and list the quest with its first
        // node.
        Host.PressButton("Interact");
        Host.Step();
        DialogManager dialog = npc.GetComponent<DialogManager>();
        Assert.True(dialog.conversationUI.activeSelf);
        Assert.Equal("Hello", dialog.text.text);
        Assert.Same(dialog.texture, dialog.conversationAvatar.GetComponent<RawImage>().texture);
        Assert.True(npc.GetComponent<QuestListener>().enabled);
        Assert.Equal("Quest 1", manager.quests[0].questName);
        Assert.Equal("Find the shrine", Shown(manager));
        Host.Run(1);
        Assert.Equal("Help me", dialog.text.text);
        Assert.Equal(-1, avatarCamera.transform.forward.z, 3);

        HashSet<int> poses = new HashSet<int>();
        // Samples the pose index once per 0.5 s interval. With three poses and ten samples, the
        // test expects more than one distinct index, each in 0 to 2.
        for (int i = 0; i < 10; i++, Host.Run(0.5f)) poses.Add(avatar.GetComponent<Animator>().GetInteger("AnimationIndex"));
        Assert.True(poses.Count > 1);
        Assert.All(poses, pose => Assert.InRange(pose, 0, 2));

        // Running the talk state behaviour for 0.5 s is expected to set Talk back to 0.
        Host.RunState(anim, ScriptableObject.CreateInstance<TalkBehaviour>(), 0.5f);
        Assert.Equal(0, anim.GetInteger("Talk"));
        // At z = 20 the player is outside the zone, and one step is expected to turn the highlight
        // off and hide the conversation.
        player.transform.position = new Vector3(0, 0, 20);
        Host.Step();
        Assert.False(npc.GetComponentInChildren<Outline>().enabled);
        Assert.False(dialog.conversationUI.activeSelf);

        // An NPC that talks on its own starts the dialog once while the player stays near.
        npc.GetComponent<InteractionTrigger>().forceAuto = true;
        player.transform.position = new Vector3(0, 0, 1);
        Host.Run(1.1f);
        // After 1.1 s the first one-second line has passed, so seeing "Help me" shows the dialog
        // started without any Interact.
        Assert.Equal("Help me", dialog.text.text);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void HerbQuestCountsHerbsAndRewardsTheReport()
    {
        QuestManager manager = Manager();
        // "Herbs " keeps its trailing space so that the listener's count reads "Herbs 0/2" on
        // screen.
        Quest quest = NewQuest("Quest 1", "Herbs ", "Report back");
        GameObject npc = Npc(manager, quest);
        Quest1Listener listener = npc.AddComponent<Quest1Listener>();
        // Disabled until the quest is taken. It polls every 0.1 s and counts up to two herbs.
        listener.enabled = false;
        listener.questName = "Quest 1";
        listener.maxHerb = 2;
        listener.updateRate = 0.1f;
        listener.questIcon = World.Child(npc, "QuestIcon");
        listener.herbs = Herbs(herb => herb.AddComponent<Quest1GetHerb>().listener = listener);
        npc.SetActive(true);
        GameObject player = World.Player(new Vector3(0, 0, 1));
        // One step lets the trigger see the player before the Interact.
        Host.Step();
        Host.PressButton("Interact");
        Host.Run(0.04f);
        // Taking the quest is expected to show the count at 0/2, switch the herbs on and hide the
        // quest icon.
        Assert.Equal("Herbs 0/2", Shown(manager));
        Assert.True(listener.herbs[1].activeSelf);
        Assert.False(listener.questIcon.activeSelf);

        player.transform.position = new Vector3(0, 0, 20);
        // Each destroyed herb raises the count on the next step. The second one moves the quest to
        // its report node.
        Object.Destroy(listener.herbs[0]);
        Host.Step();
        Assert.Equal("Herbs 1/2", Shown(manager));
        Object.Destroy(listener.herbs[1]);
        Host.Step();
        Assert.Equal("Report back", Shown(manager));
        // A herb more, or one gone with the scene, leaves the quest where it is.
        GameObject extra = World.Child(null, "Herb");
        extra.AddComponent<Quest1GetHerb>().listener = listener;
        Object.Destroy(extra);
        Host.Run(1);
        // A second later the quest is still the only entry, so the extra herb neither advanced it
        // nor ended it.
        Assert.Single(manager.quests);

        player.transform.position = new Vector3(0, 0, 1);
        // Coming back into the zone takes one step before Interact, as on the first visit.
        Host.Step();
        Host.PressButton("Interact");
        Host.Run(0.2f);
        // Reporting back is expected to play the thanks line, mark the quest done, remove it and
        // its entry, drop the reward at the player's position, and disable the NPC's trigger.
        Assert.Equal("Thank you", npc.GetComponent<DialogManager>().text.text);
        Assert.True(quest.isDone);
        Assert.Empty(manager.quests);
        Assert.Equal(0, manager.transform.childCount);
        Assert.Equal(player.transform.position, GameObject.FindGameObjectWithTag("Item").transform.position);
        Assert.False(npc.GetComponent<InteractionTrigger>().enabled);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void CatRescueQuestRunsFromTheForestToTheHealing()
    {
        QuestManager manager = Manager();
        Quest quest = NewQuest("Quest 2", "Forest", "Save the cat", "Bring the cat", "Kill the zombie", "Herbs ", "Heal her");
        GameObject girl = Npc(manager, quest);
        GameObject player = World.Player(new Vector3(0, 0, 1));
        AudioSourceVolumeControl voice = girl.AddComponent<AudioSourceVolumeControl>();
        voice.player = player.transform;
        voice.volume = 1;
        // The girl's voice is scaled by distance within 10 m, and the test expects it switched off
        // once the quest ends.
        voice.range = 10;
        Quest2Listener listener = girl.AddComponent<Quest2Listener>();
        listener.enabled = false;
        listener.questName = "Quest 2";
        listener.spawnZombiePoint = World.Child(girl, "ZombiePoint").transform;
        // Half a metre to the girl's side, where the listener places the zombie.
        listener.spawnZombiePoint.localPosition = new Vector3(0.5f, 0, 0);
        listener.player = player.transform;
        listener.maxHerb = 2;
        listener.herbs = Herbs(herb => herb.AddComponent<Quest2GetHerb>().listener = listener);
        GameObject zombie = World.Enemy(new Vector3(0, 0, 500));
        // Reparenting under the inactive holder switches the zombie off after it has woken, so it
        // serves as an inactive template at z = 500.
        zombie.transform.SetParent(prefabs.transform);
        ZombieAtkGirl script = zombie.AddComponent<ZombieAtkGirl>();
        script.canvas = zombie.GetComponent<EnemyBrain>().UI;
        script.teleportCircle = World.Child(prefabs, "TeleportCircle");
        script.teleportDelay = 0.5f;
        listener.zombie = zombie;
        girl.SetActive(true);

        GameObject forest = Inactive("Forest", new Vector3(30, 0, 0));
        // A trigger box at x = 30. Moving the player there is expected to advance to "Save the
        // cat" and switch the forest off.
        forest.AddComponent<BoxCollider>().isTrigger = true;
        forest.AddComponent<Quest2Trigger>().listener = listener;
        forest.SetActive(true);
        GameObject cat = Cat(player, new Vector3(60, 0, 0));
        GameObject guard = World.Enemy(new Vector3(62, 0, 0));
        GameObject cage = Inactive("Cage", new Vector3(60, 0, 0));
        Quest2SaveCat save = cage.AddComponent<Quest2SaveCat>();
        // The cage and the cat stand at x = 60, with the guard 2 m away.
        save.checkRange = 5;
        save.updateRate = 0.2f;
        save.cat = cat.transform;
        save.player = player.transform;
        save.listener = listener;
        cage.SetActive(true);
        Host.Step();
        Host.PressButton("Interact");
        Host.Step();
        Assert.Equal("Forest", Shown(manager));
        player.transform.position = new Vector3(30, 0, 0);
        Host.Step();
        Assert.Equal("Save the cat", Shown(manager));
        Assert.False(forest.activeSelf);
        player.transform.position = new Vector3(55, 0, 0);
        // At x = 55 the player is 5 m from the cage, but the cat stays hidden while the guard
        // lives.
        Host.Run(1);
        Assert.False(cat.activeSelf);
        guard.GetComponent<Health>().SetCurrentValue(1000);
        Host.Run(3.5f);
        Assert.True(cat.activeSelf);
        // Goes through Unity's overloaded equality, which is true for a destroyed object, so this
        // checks that the cage was destroyed.
        Assert.True(cage == null);
        Assert.Equal("Bring the cat", Shown(manager));

        player.transform.position = new Vector3(0, 0, 1);
        // Bringing the cat back within 3 s is expected to move the quest to "Kill the zombie",
        // replay "Help me" and enable the cat's attack.
        Host.Run(3);
        Assert.Equal("Kill the zombie", Shown(manager));
        Assert.Equal("Help me", girl.GetComponent<DialogManager>().text.text);
        Assert.True(cat.GetComponent<CatSkillAtk>().enabled);
        Host.Run(2);
        // Two seconds later, the active Enemy-tagged object is expected to lack ZombieAtkGirl,
        // stand at the player's position, and have its brain and HP bar on.
        GameObject attacker = GameObject.FindGameObjectWithTag("Enemy");
        Assert.Null(attacker.GetComponent<ZombieAtkGirl>());
        Assert.Equal(player.transform.position, attacker.transform.position);
        Assert.True(attacker.GetComponent<EnemyBrain>().enabled);
        Assert.True(attacker.GetComponent<EnemyBrain>().UI.activeSelf);

        attacker.GetComponent<Health>().SetCurrentValue(10000);
        Host.Step();
        // The herb node first shows its bare text with no count. The count appears only after the
        // first herb is destroyed.
        Assert.Equal("Herbs ", Shown(manager));
        Object.Destroy(listener.herbs[0]);
        Host.Step();
        Assert.Equal("Herbs 1/2", Shown(manager));
        Object.Destroy(listener.herbs[1]);
        Host.Step();
        // A third herb destroyed after both are counted is expected to leave the quest on "Heal
        // her".
        GameObject extra = World.Child(null, "Herb");
        extra.AddComponent<Quest2GetHerb>().listener = listener;
        Object.Destroy(extra);
        Host.Step();
        Assert.Equal("Heal her", Shown(manager));

        // Leaving and re-entering the zone, with no Interact, is expected to finish the quest with
        // "Thank you" and switch off both the girl's audio and the volume control.
        player.transform.position = new Vector3(0, 0, 20);
        Host.Step();
        player.transform.position = new Vector3(0, 0, 1);
        Host.Step();
        Assert.Equal("Thank you", girl.GetComponent<DialogManager>().text.text);
        Assert.False(girl.GetComponent<AudioSource>().enabled);
        Assert.False(voice.enabled);
        Assert.True(quest.isDone);
        Assert.Empty(manager.quests);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void CatFollowsThePlayerAndCastsIceOnEnemiesNear()
    {
        GameObject player = World.Player(Vector3.zero);
        GameObject cat = Cat(player, new Vector3(0, 0, -4));
        cat.SetActive(true);
        CatBehavior follow = cat.GetComponent<CatBehavior>();
        Host.Step();
        // At 4 m the cat is beyond walkDistance 2 and under runDistance 5, so it walks.
        Assert.True(follow.Walk);
        Host.Run(1.2f);
        Assert.True(follow.Idle);
        // After 1.2 s the cat is expected to idle with its z between -2.1 and -1.9, about
        // walkDistance behind the player.
        Assert.InRange(cat.transform.position.z, -2.1f, -1.9f);

        GameObject enemy = World.Enemy(new Vector3(0, 0, -3));
        Health health = enemy.GetComponent<Health>();
        // The enemy at z = -3 is 1 m from the cat, inside atkRange 5. After 1.1 s, longer than
        // atkRate 1, it is expected to be damaged and playing hit reaction 1 or 2.
        Host.Run(1.1f);
        Assert.True(health.CurrentValue < health.MaxValue);
        Assert.InRange(enemy.GetComponent<Animator>().GetInteger("Hit"), 1, 2);

        player.transform.position = new Vector3(0, 0, 100);
        Host.Step();
        Assert.True(follow.Run);
        Assert.True(cat.transform.position.z > 80);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void SoundsFollowHitsDeathsAndTheDistanceToTheBoss()
    {
        GameObject player = World.Player(new Vector3(0, 0, -20));
        GameObject boss = World.Enemy(Vector3.zero);
        GameObject camera = new GameObject("MainCamera");
        AudioSource music = camera.AddComponent<AudioSource>();
        AudioClip normal = new AudioClip { name = "Forest" };
        AudioClip combat = new AudioClip { name = "Boss" };
        music.clip = normal;
        music.Play();
        boss.SetActive(false);
        backGroundMusic score = boss.AddComponent<backGroundMusic>();
        score.camara = camera;
        score.normalMusic = normal;
        score.combatMusic = combat;
        score.changeRange = 10;
        score.keepRange = 15;
        boss.SetActive(true);
        // At 20 m from the boss the player is beyond both changeRange 10 and keepRange 15, so the
        // normal music stays.
        Host.Run(0.5f);
        Assert.Same(normal, music.clip);

        player.transform.position = new Vector3(0, 0, -5);
        // At 5 m, inside changeRange, the volume is expected to fade first. The loop steps, up to
        // 20 times, until the volume leaves 1, and the clip is still the normal one mid-fade.
        for (int i = 0; i < 20 && music.volume == 1; i++) Host.Step();
        Assert.InRange(music.volume, 0.01f, 0.99f);
        Assert.Same(normal, music.clip);
        Host.Run(0.5f);
        Assert.Same(combat, music.clip);
        Assert.True(music.isPlaying);
        Assert.Equal(1, music.volume, 3);
        // At 12 m the player is past changeRange 10 but within keepRange 15, so the combat music
        // stays. Only at 20 m does the normal music return.
        player.transform.position = new Vector3(0, 0, -12);
        Host.Run(1);
        Assert.Same(combat, music.clip);
        player.transform.position = new Vector3(0, 0, -20);
        Host.Run(1);
        Assert.Same(normal, music.clip);
        Assert.True(music.isPlaying);

        GameObject river = Inactive("River", new Vector3(0, 0, -17));
        AudioSource flow = river.AddComponent<AudioSource>();
        AudioSourceVolumeControl near = river.AddComponent<AudioSourceVolumeControl>();
        near.player = player.transform;
        near.volume = 2;
        near.range = 5;
        RandomPlaySound crow = river.AddComponent<RandomPlaySound>();
        crow.chance = 100;
        crow.updateRate = 1;
        flow.clip = new AudioClip { name = "Crow" };
        river.SetActive(true);
        Host.Step();
        // The river at z = -17 is 3 m from the player, inside range 5, so the volume reads 1. With
        // chance 100, a one-shot of the clip is expected on the first step.
        Assert.Equal(1, flow.volume);
        Assert.Same(flow.clip, Host.LastOneShot(flow));
        player.transform.position = new Vector3(0, 0, -30);
        Host.Step();
        // At z = -30 the player is 13 m away, outside the range, so the volume reads 0.
        Assert.Equal(0, flow.volume);

        GameObject shot = Inactive("DarkBolt", player.transform.position);
        shot.AddComponent<SphereCollider>().isTrigger = true;
        ProjectileControl bolt = shot.AddComponent<ProjectileControl>();
        bolt.direction = Vector3.forward;
        bolt.range = 5;
        bolt.caster = boss.transform;
        // Spawned on the player with the boss as caster, so one step is expected to hit the player
        // and play the player's hit sound.
        shot.SetActive(true);
        Host.Step();
        AudioSource voice = player.GetComponent<AudioSource>();
        Assert.Equal("PlayerHit", voice.clip.name);
        Assert.True(voice.isPlaying);
        // Called without a step, the boss's death sound is expected to be set and playing at once.
        boss.GetComponent<Health>().SetCurrentValue(10000);
        Assert.Equal("EnemyDeath", boss.GetComponent<AudioSource>().clip.name);
        Assert.True(boss.GetComponent<AudioSource>().isPlaying);
        Assert.Empty(Host.Exceptions);
    }

    /// <summary>
    /// Flags are applied while the object is inactive, so DestroyObject reads them when it wakes on
    /// SetActive(true).
    /// </summary>
    static DestroyObject Timed(string name, float delay, Action<DestroyObject> flags)
    {
        GameObject go = Inactive(name);
        go.AddComponent<ParticleSystem>();
        go.AddComponent<Animation>();
        DestroyObject timer = go.AddComponent<DestroyObject>();
        timer.delay = delay;
        flags(timer);
        go.SetActive(true);
        return timer;
    }

    /// <summary>
    /// Reads whether the particle system's emission module is enabled.
    /// </summary>
    static bool Emitting(DestroyObject timer) { return timer.GetComponent<ParticleSystem>().emission.enabled; }

    [Fact]
    public void HelpersTimeOutRandomiseAndHoldTheirRotation()
    {
        GameObject smoke = Timed("Smoke", 1, flags => { }).gameObject;
        GameObject popUp = Timed("PopUp", 1, flags => flags.disable = true).gameObject;
        DestroyObject sparks = Timed("Sparks", 1, flags => flags.psStop = true);
        // With psStop, emission is off from the start, and the object is expected to survive past
        // its 1 s delay.
        Assert.False(Emitting(sparks));

        GameObject rock = Inactive("Rock");
        rock.transform.rotation = Quaternion.Euler(0, 0, 30);
        AutoRotate turn = rock.AddComponent<AutoRotate>();
        turn.keepZ = true;
        turn.min = new Vector3(0, 90, 0);
        turn.max = new Vector3(0, 180, 0);
        AutoSize size = rock.AddComponent<AutoSize>();
        size.sizeMin = 2;
        size.sizeMax = 3;
        rock.SetActive(true);
        GameObject label = World.Child(rock, "HPLabel");
        label.AddComponent<UIRotationLock>();

        // At 0.9 s every 1 s timer is still pending. The rock has a random y between 90 and 180,
        // its z kept at 30 by keepZ, and one uniform scale between 2 and 3.
        Host.Run(0.9f);
        Assert.True(smoke != null);
        Assert.True(popUp.activeSelf);
        Assert.InRange(rock.transform.rotation.eulerAngles.y, 90, 180);
        Assert.Equal(30, rock.transform.rotation.eulerAngles.z, 3);
        Vector3 scale = rock.transform.localScale;
        Assert.InRange(scale.x, 2, 3);
        Assert.True(scale.x == scale.y && scale.y == scale.z);
        Assert.Equal(-1, label.transform.forward.x, 3);

        // By 1.1 s the plain timer has destroyed its object, while disable has only switched the
        // pop-up off.
        Host.Run(0.2f);
        Assert.True(smoke == null);
        Assert.True(popUp != null);
        Assert.False(popUp.activeSelf);
        Assert.True(sparks != null);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void DestroyObjectFlagsTakeEffectInTheirOrder()
    {
        // Emission keeps going at first because of psDelayStop, while "Stopped", with psStop
        // alone, is silent from the start.
        DestroyObject fading = Timed("Fading", 0.5f, flags => { flags.psDelayStop = flags.psStop = flags.disable = true; flags.delayToDestroyAfterStopPS = 0.2f; });
        DestroyObject burst = Timed("Burst", 0.5f, flags => flags.psDelayStop = true);
        DestroyObject stopped = Timed("Stopped", 0.5f, flags => flags.psStop = flags.disable = true);
        DestroyObject hidden = Timed("Hidden", 0.5f, flags => flags.disable = flags.animationDestroy = true);
        DestroyObject kept = Timed("Kept", -1, flags => flags.disable = true);
        DestroyObject text = Timed("Text", 1, flags => flags.disable = true);
        Assert.True(Emitting(fading));
        Assert.False(Emitting(stopped));

        Host.Run(0.6f);
        Assert.False(Emitting(fading));
        Assert.False(Emitting(burst));
        Assert.False(hidden.gameObject.activeSelf);
        // Switching the text off and on at about 0.6 s restarts its 1 s timer. It is still active
        // at about 1.4 s and hidden by about 1.8 s.
        text.gameObject.SetActive(false);
        text.gameObject.SetActive(true);
        Host.Run(0.8f);
        Assert.True(fading.gameObject.activeSelf);
        Assert.True(text.gameObject.activeSelf);
        // By about 1.8 s, "Fading" is switched off with emission back on but not destroyed, and
        // "Burst", with psDelayStop alone, is destroyed.
        Host.Run(0.4f);
        Assert.False(fading.gameObject.activeSelf);
        Assert.True(Emitting(fading));
        Assert.True(fading != null);
        Assert.True(burst == null);
        Assert.False(text.gameObject.activeSelf);
        // "Stopped" is still active at about 2.8 s. A delay of -1 keeps "Kept" active and
        // emitting.
        Host.Run(1);
        Assert.True(stopped.gameObject.activeSelf);
        Assert.True(kept.gameObject.activeSelf);
        Assert.True(Emitting(kept));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void QuestsStackAdvanceNodeByNodeAndEndOnce()
    {
        QuestManager manager = Manager();
        GameObject player = World.Player(new Vector3(4, 0, 0));
        Quest first = NewQuest("Quest A", "Step 1", "Step 2", "Step 3");
        Quest second = NewQuest("Quest B", "Only step");
        QuestContainer container = new GameObject("Giver").AddComponent<QuestContainer>();
        container.questManager = manager;
        container.quests = new List<Quest> { first, second };
        Host.Step();
        container.AssignQuest();
        // Assigning again while Quest A is listed adds nothing. Quest B is added only once
        // NextQuest points at it.
        container.AssignQuest();
        Assert.Single(manager.quests);
        container.NextQuest = second;
        container.AssignQuest();
        Assert.Equal(2, manager.transform.childCount);
        Assert.Equal(-20, manager.transform.GetChild(0).position.y, 3);
        Assert.Equal(-60, manager.transform.GetChild(1).position.y, 3);
        Assert.Equal("Quest B", manager.transform.GetChild(1).GetChild(0).GetComponent<TextMeshProUGUI>().text);

        first.questNodes[0].progress = " 1/3";
        // The progress text is the requirement followed by the progress string, so " 1/3" gives
        // "Step 1 1/3".
        container.UpdateProgress("Quest A");
        Assert.Equal("Step 1 1/3", Shown(manager));
        // An unknown quest name leaves Quest A on its first node.
        container.NextNode("Quest C");
        container.NextNode("Quest A");
        Assert.Equal("Step 2", Shown(manager));
        container.NextNode("Quest A");
        Assert.Equal("Step 3", Shown(manager));
        Assert.False(first.isDone);
        container.NextNode("Quest A");
        // Advancing past the last node twice is expected to finish Quest A once: after one step
        // there is a single reward, at the player's position (4, 0, 0), and Quest B moves to the
        // first entry.
        container.NextNode("Quest A");
        Host.Step();
        Assert.True(first.isDone);
        Assert.Equal("Quest B", manager.quests[0].questName);
        Assert.Equal(1, manager.transform.childCount);
        Assert.Equal("Only step", Shown(manager));
        GameObject[] rewards = GameObject.FindGameObjectsWithTag("Item");
        Assert.Single(rewards);
        Assert.Equal(player.transform.position, rewards[0].transform.position);
        Assert.Empty(Host.Exceptions);
    }
}
