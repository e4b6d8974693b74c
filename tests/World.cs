using System.Collections.Generic;
using Cinemachine;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part, shared by the tests and the example: builds in code what a scene or a prefab
/// would hold, from the game's real classes. Objects are built inactive and switched on at the end,
/// so every component exists before the first Awake, as when the engine loads a prefab.
/// </summary>
public static class World
{
    public static WeaponProperties Weapon(string name, float damage, ItemProperties.ElementType type = ItemProperties.ElementType.Physical)
    {
        WeaponProperties weapon = ScriptableObject.CreateInstance<WeaponProperties>();
        weapon.name = name;
        weapon.itemName = name;
        weapon.itemType = ItemProperties.ItemType.Weapon;
        weapon.damageList = new List<WeaponProperties.DmgForEachType> { new WeaponProperties.DmgForEachType { type = type, damage = damage } };
        return weapon;
    }

    /// <summary>A child object, inactive when active is false (a prefab's template or a hidden part).</summary>
    public static GameObject Child(GameObject parent, string name, bool active = true)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent == null ? null : parent.transform, false);
        child.SetActive(active);
        return child;
    }

    /// <summary>
    /// A template standing in for a prefab asset: active itself, so its copies come out active, but kept
    /// under an inactive holder, so the template never runs.
    /// </summary>
    public static GameObject Prefab(string name, string tag = "Untagged")
    {
        GameObject template = Child(Child(null, name + "Asset", false), name);
        template.tag = tag;
        return template;
    }

    static GameObject Begin(string name, string tag, string layer, Vector3 position)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        go.tag = tag;
        go.layer = LayerMask.NameToLayer(layer);
        go.transform.position = position;
        go.AddComponent<Animator>();
        go.AddComponent<Rigidbody>();
        go.AddComponent<CapsuleCollider>();
        go.AddComponent<AudioSource>();
        return go;
    }

    /// <summary>A hand's weapon holder: the item it holds and the weapon's effect, hidden.</summary>
    static Transform HeldWeapon(GameObject owner, string name, WeaponProperties weapon, float x = 0.4f)
    {
        GameObject held = Child(owner, name);
        held.transform.localPosition = new Vector3(x, 1f, 0.3f);
        held.AddComponent<ItemContainer>().itemProperties = weapon;
        Child(held, "WeaponEffect", false);
        return held.transform;
    }

    static GameObject WithAudio(GameObject parent, string name)
    {
        GameObject go = Child(parent, name);
        go.AddComponent<AudioSource>();
        return go;
    }

    static CharacterProperties Stats(GameObject go)
    {
        CharacterProperties stat = go.AddComponent<CharacterProperties>();
        stat.characterType = CharacterProperties.CharacterType.Physical;
        stat.str = 10;
        stat.dex = 5;
        stat.intell = 5;
        stat.vit = 5;
        stat.baseHP = 100;
        stat.maxEnergy = 100;
        stat.baseAtkSpeed = 1;
        stat.baseCritChance = 0;
        stat.baseCritDmg = 150;
        stat.energyPerHit = 5;
        stat.strIncrease = stat.dexIncrease = stat.intellIncrease = stat.vitIncease = 1;
        return stat;
    }

    /// <summary>The player as its prefab holds it, facing +z, with a default weapon in the right hand and an empty left hand.</summary>
    public static GameObject Player(Vector3 position)
    {
        GameObject player = Begin("Player", "Player", "ControllableCharacter", position);
        CharacterProperties stat = Stats(player);
        GameObject levelUp = Prefab("LevelUpPS");
        levelUp.AddComponent<LevelUpPS1>().range = 3;
        levelUp.AddComponent<DestroyObject>().enabled = false;
        stat.levelUpObj = levelUp;
        stat.levelUpIcons = Child(player, "LevelUpIcons");
        Child(stat.levelUpIcons, "Icon", false).AddComponent<Image>();

        player.AddComponent<Health>();
        Energy energy = player.AddComponent<Energy>();
        energy.delay = 2;
        energy.regenRate = 5;
        energy.interval = 0.5f;
        energy.regenPS = Prefab("EnergyRegen", "EnergyRegen");
        player.AddComponent<Exp>();

        EquipmentControl equipment = player.AddComponent<EquipmentControl>();
        equipment.defaultWeapon = Weapon("Sword", 20);
        equipment.rightHand = Child(player, "RightHand").transform;
        equipment.rightWeapon = HeldWeapon(player, equipment.defaultWeapon.name, equipment.defaultWeapon);
        equipment.leftWeapon = HeldWeapon(player, "LeftWeapon", null, -0.4f);

        ActionControl action = player.AddComponent<ActionControl>();
        action.centerPoint = Child(player, "Center").transform;
        action.throwPoint = Child(player, "ThrowPoint").transform;
        action.groundCheckSphereRadius = 0.3f;
        action.groundCheckLayer = 1 << LayerMask.NameToLayer("Ground");
        action.rightFootStep = WithAudio(player, "RightFootStep");
        action.leftFootStep = WithAudio(player, "LeftFootStep");
        action.rightSlashSound = WithAudio(player, "RightSlashSound");
        action.leftSlashSound = WithAudio(player, "LeftSlashSound");
        action.numOfHitReation = 3;
        action.hitReactionMissingHP = 10;

        MeleeAtkControl melee = player.AddComponent<MeleeAtkControl>();
        melee.numberOfAtk = 3;
        melee.atkStyleResetTime = 1;
        melee.atkRange = 2;
        melee.comboDmgPercent = 0.1f;
        melee.pushBackPower = 50;

        SlashFXContrainer slashes = player.AddComponent<SlashFXContrainer>();
        slashes.slashFXList = new List<GameObject> { Child(player, "Slash0", false), Child(player, "Slash1", false) };

        SoundManager sound = player.AddComponent<SoundManager>();
        sound.soundsWhenHit = new List<AudioClip> { new AudioClip { name = "PlayerHit" } };
        sound.deathSound = new AudioClip { name = "PlayerDeath" };

        CameraShake shake = player.AddComponent<CameraShake>();
        shake.enabled = false;
        shake.vCamL = VirtualCamera("VCamL");
        shake.vCamR = VirtualCamera("VCamR");
        shake.amplitudeGain = 2;
        shake.frequencyGain = 1;

        TeleportToCheckpoint teleport = player.AddComponent<TeleportToCheckpoint>();
        teleport.enabled = false;
        teleport.checkpoint = Child(null, "Checkpoint").transform;

        DisplayLevelUpText levelUpText = player.AddComponent<DisplayLevelUpText>();
        levelUpText.levelUpAudio = Prefab("LevelUpAudio");
        levelUpText.textObj = Prefab("LevelUpText");
        levelUpText.character = player;

        player.SetActive(true);
        return player;
    }

    public static CinemachineVirtualCamera VirtualCamera(string name)
    {
        GameObject cam = new GameObject(name);
        cam.AddComponent<CinemachineBasicMultiChannelPerlin>();
        return cam.AddComponent<CinemachineVirtualCamera>();
    }

    /// <summary>An enemy as its prefab holds it, facing -z, with its HP bar and a weapon; it finds the player by tag.</summary>
    public static GameObject Enemy(Vector3 position, float exp = 50)
    {
        GameObject enemy = Begin("Enemy", "Enemy", "AI", position);
        enemy.transform.rotation = Quaternion.Euler(0, 180, 0);
        Stats(enemy).str = 5;
        enemy.AddComponent<Health>();

        EquipmentControl equipment = enemy.AddComponent<EquipmentControl>();
        equipment.rightWeapon = HeldWeapon(enemy, "Claw", Weapon("Claw", 10));

        EnemyBrain brain = enemy.AddComponent<EnemyBrain>();
        brain.UI = Child(enemy, "HPBar");
        brain.centerPoint = Child(enemy, "Center").transform;
        brain.numOfHitReaction = 2;

        SoundManager sound = enemy.AddComponent<SoundManager>();
        sound.soundsWhenHit = new List<AudioClip> { new AudioClip { name = "EnemyHit" } };
        sound.deathSound = new AudioClip { name = "EnemyDeath" };

        DropEXP drop = enemy.AddComponent<DropEXP>();
        drop.exp = exp;
        drop.enabled = false;
        enemy.AddComponent<DropItem>().item = new List<GameObject>();
        SinkDown sink = enemy.AddComponent<SinkDown>();
        sink.enabled = false;
        sink.delay = 1;
        sink.lifeTime = 2;
        sink.sinkSpeed = 1;

        enemy.SetActive(true);
        return enemy;
    }

    /// <summary>A floor box tagged Ground on the Ground layer, its top at y = 0.</summary>
    public static GameObject Ground()
    {
        GameObject ground = new GameObject("Ground");
        ground.tag = "Ground";
        ground.layer = LayerMask.NameToLayer("Ground");
        ground.transform.position = new Vector3(0, -0.5f, 0);
        ground.AddComponent<BoxCollider>().size = new Vector3(100, 1, 100);
        return ground;
    }

    /// <summary>A screen-space canvas with a GraphicRaycaster, its origin at the bottom left.</summary>
    public static GameObject Canvas()
    {
        GameObject canvas = new GameObject("Canvas");
        canvas.AddComponent<RectTransform>().sizeDelta = new Vector2(1920, 1080);
        canvas.transform.position = new Vector3(960, 540, 0);
        canvas.AddComponent<GraphicRaycaster>();
        return canvas;
    }

    /// <summary>A UI element: a RectTransform of the given size at a screen position.</summary>
    public static GameObject Rect(GameObject parent, string name, Vector2 position, Vector2 size, string tag = "Untagged")
    {
        GameObject go = Child(parent, name);
        go.tag = tag;
        go.AddComponent<RectTransform>().sizeDelta = size;
        go.transform.position = position;
        return go;
    }

    /// <summary>
    /// An equipment panel tagged Equipment with its EquipmentUI and ten 60 px slots tagged EquipmentSlot
    /// in two rows of five around (x, y): head, torso, hand, trouser, legs; left ring, right ring, amulet,
    /// main weapon, second weapon.
    /// </summary>
    public static EquipmentUI EquipmentPanel(GameObject canvas, EquipmentControl equipment, float x, float y)
    {
        GameObject panel = Rect(canvas, "Equipment", new Vector2(x, y), new Vector2(400, 240), "Equipment");
        EquipmentUI ui = panel.AddComponent<EquipmentUI>();
        ui.equipment = equipment;
        ItemProperties.ArmorType[] armorTypes = { ItemProperties.ArmorType.Head, ItemProperties.ArmorType.Torso, ItemProperties.ArmorType.Hand, ItemProperties.ArmorType.Trouser, ItemProperties.ArmorType.Boot };
        GameObject[] slots = new GameObject[10];
        for (int i = 0; i < slots.Length; i++)
        {
            slots[i] = Rect(panel, "Slot" + i, new Vector2(x - 150 + i % 5 * 75, y + 50 - i / 5 * 100), new Vector2(60, 60), "EquipmentSlot");
            EquipmentSlotInfo info = slots[i].AddComponent<EquipmentSlotInfo>();
            info.sizeX = info.sizeY = 60;
            info.itemType = i < 5 ? ItemProperties.ItemType.Armor : i < 8 ? ItemProperties.ItemType.Accessory : ItemProperties.ItemType.Weapon;
            if (i < 5) info.armorType = armorTypes[i];
            info.accessoryType = i == 7 ? ItemProperties.AccessoryType.Necklace : ItemProperties.AccessoryType.Ring;
        }
        ui.head = slots[0];
        ui.torso = slots[1];
        ui.hand = slots[2];
        ui.trouser = slots[3];
        ui.legs = slots[4];
        ui.leftRing = slots[5];
        ui.rightRing = slots[6];
        ui.amulet = slots[7];
        ui.mainWeapon = slots[8];
        ui.secondWeapon = slots[9];
        return ui;
    }

    /// <summary>
    /// The game's UI canvas: UIHotkey over an inventory grid (the player's InventoryManager shows it),
    /// a four-cell hotbar on keys 1 to 4, the equipment panel with its ten slots, the other panels and
    /// the pick-up text the player's ActionControl shows.
    /// </summary>
    public static GameObject Inventory(GameObject player, int rows = 3, int cols = 4)
    {
        GameObject canvas = Canvas();
        canvas.SetActive(false);
        UIHotkey hotkey = canvas.AddComponent<UIHotkey>();
        hotkey.inventory = Grid(canvas, "Inventory", rows, cols, new Vector2(100, 900));
        hotkey.hotbar = Grid(canvas, "Hotbar", 1, 4, new Vector2(100, 100));
        for (int i = 0; i < 4; i++)
        {
            HotbarHotKey key = hotkey.hotbar.transform.GetChild(i).gameObject.AddComponent<HotbarHotKey>();
            key.inputKey = KeyCode.Alpha1 + i;
            key.player = player.transform;
        }
        hotkey.equipment = EquipmentPanel(canvas, player.GetComponent<EquipmentControl>(), 1500, 540).gameObject;
        hotkey.quest = Child(canvas, "Quest", false);
        hotkey.charStats = Child(canvas, "CharStats", false);
        hotkey.miniMenuSettings = Child(canvas, "MiniMenuSettings", false);
        hotkey.tips = Child(canvas, "Tips", false);
        hotkey.tipsText = Child(canvas, "TipsText", false);
        hotkey.equipmentTips = Child(canvas, "EquipmentTips", false);
        hotkey.iconTips = Child(canvas, "IconTips", false);

        GameObject pickUpText = Child(canvas, "PickUpText", false);
        pickUpText.AddComponent<ItemTextManager>().itemName = pickUpText.AddComponent<TextMeshProUGUI>();
        pickUpText.AddComponent<DestroyObject>().disable = true;
        pickUpText.GetComponent<DestroyObject>().delay = 2;
        player.GetComponent<ActionControl>().textPickupUI = pickUpText;
        player.AddComponent<InventoryManager>().inventoryUI = hotkey.inventory.GetComponent<InventoryUI>();
        canvas.SetActive(true);
        return canvas;
    }

    /// <summary>A grid panel (InventoryUI, tagged as the panel) of 60 wide cells tagged ItemSlot, pivots at the top left.</summary>
    static GameObject Grid(GameObject canvas, string tag, int rows, int cols, Vector2 topLeft)
    {
        GameObject grid = TopLeft(Rect(canvas, tag, topLeft, new Vector2(cols * 60, rows * 60), tag));
        InventoryUI inventoryUI = grid.AddComponent<InventoryUI>();
        inventoryUI.rows = rows;
        inventoryUI.cols = cols;
        inventoryUI.cellHighLight = Color.green;
        for (int i = 0; i < rows * cols; i++)
        {
            GameObject cell = TopLeft(Rect(grid, "Cell" + i, (Vector3)topLeft + new Vector3(i % cols * 60, -(i / cols) * 60, 0), new Vector2(60, 60), "ItemSlot"));
            cell.AddComponent<Image>();
            cell.AddComponent<ItemSlotInfo>();
        }
        return grid;
    }

    static GameObject TopLeft(GameObject rect)
    {
        ((RectTransform)rect.transform).pivot = new Vector2(0, 1);
        return rect;
    }

    /// <summary>
    /// An item's inventory icon prefab, active but kept under an inactive holder: ItemSlotInfo pointing
    /// at the icon, ItemIconClick, ItemUIClick, and its "Stack" count as the second child.
    /// </summary>
    public static GameObject ItemIcon(ItemProperties item, int maxStack = 1)
    {
        GameObject icon = TopLeft(Rect(Prefab(item.itemName + "Icons"), item.itemName + "Icon", Vector3.zero, new Vector2(60, 60)));
        icon.AddComponent<Image>();
        icon.AddComponent<ItemSlotInfo>().itemUI = icon;
        icon.AddComponent<ItemIconClick>();
        icon.AddComponent<ItemUIClick>();
        Child(icon, "Picture").AddComponent<Image>();
        GameObject stack = Child(icon, "Stack");
        stack.AddComponent<TextMeshProUGUI>();
        stack.AddComponent<InventoryCellAmount>().maxAmount = maxStack;
        item.itemUI = icon;
        return icon;
    }
}
