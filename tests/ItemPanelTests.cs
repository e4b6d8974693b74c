/*
 * Tests for the HUD: the equipment panel, the stats lines, the item tooltip, the panel hotkeys, a
 * hint trigger zone and the text input validators. Most tests call BuildHud, which fills the
 * shared fields and wires every panel onto an inactive canvas before switching it on. The tests
 * then add items through the InventoryManager and drive ItemUIClick with a pointer position and a
 * mouse button. Between clicks, Host.Step runs frames so per-frame code sees each pointer move.
 * Host.Exceptions must stay empty at the end of each test. The two validator tests build no scene.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class ItemPanelTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so every test starts from a freshly reset Host.
    /// </summary>
    public ItemPanelTests() { Host.Reset(); }

    /// <summary>
    /// Set by BuildHud and read by the helpers below. The hint and validator tests never call
    /// BuildHud, so these stay null there.
    /// </summary>
    GameObject canvas, itemTemplates;
    CharacterProperties stat;
    InventoryManager inventoryManager;
    InventoryUI inventory;
    EquipmentUI equipmentUI;
    UIHotkey hotkey;

    /// <summary>
    /// The player, and the HUD canvas as the scene holds it: UIHotkey
    /// with the inventory grid (2 x 2 cells of 100 px around 400, 600), the hotbar, the equipment panel
    /// (around 1400, 600), the stats panel lines and the tips.
    /// </summary>
    void BuildHud()
    {
        // The player object comes with CharacterProperties and EquipmentControl; only
        // InventoryManager is added here, and it reaches the grid through inventoryUI.
        GameObject player = World.Player(Vector3.zero);
        stat = player.GetComponent<CharacterProperties>();
        EquipmentControl equipment = player.GetComponent<EquipmentControl>();
        inventoryManager = player.AddComponent<InventoryManager>();

        canvas = World.Canvas();
        canvas.SetActive(false);
        hotkey = canvas.AddComponent<UIHotkey>();
        inventory = Grid("Inventory", 2, 2, 400, 600);
        inventoryManager.inventoryUI = inventory;
        hotkey.inventory = inventory.gameObject;
        hotkey.hotbar = Grid("Hotbar", 1, 2, 960, 100).gameObject;
        equipmentUI = World.EquipmentPanel(canvas, equipment, 1400, 600);
        hotkey.equipment = equipmentUI.gameObject;
        hotkey.quest = World.Child(canvas, "Quest");
        hotkey.tips = World.Child(canvas, "Tips");
        hotkey.tipsText = World.Child(canvas, "TipsText");
        hotkey.equipmentTips = World.Child(canvas, "EquipmentTips");
        hotkey.iconTips = World.Child(canvas, "IconTips");
        hotkey.miniMenuSettings = World.Child(canvas, "MiniMenuSettings");
        hotkey.charStats = World.Child(canvas, "CharacterStats");
        // Each StatLine puts its display under charStats, which is why charStats has to be
        // assigned before these calls.
        StatLine<DisplayArmorStat>().stat = stat;
        StatLine<DisplayVitStat>().stat = stat;
        StatLine<DisplayCritChanceStat>().stat = stat;
        StatLine<DisplayCritDmg>().stat = stat;
        DisplayDamageStat damage = StatLine<DisplayDamageStat>();
        damage.stat = stat;
        // The damage line reads the equipment as well as the stats, so the worn weapon changes
        // what it shows.
        damage.weaponDmg = equipment;
        canvas.SetActive(true);
        itemTemplates = World.Prefab("ItemTemplates");
    }

    /// <summary>
    /// Lays out rows × cols cells of 100 px centred on (x, y), indexed left to right and then top
    /// to bottom. For the 2 × 2 inventory at (400, 600), cell 0 sits at (350, 650), cell 1 at (450,
    /// 650), cell 2 at (350, 550) and cell 3 at (450, 550).
    /// </summary>
    InventoryUI Grid(string tag, int rows, int cols, float x, float y)
    {
        GameObject panel = World.Rect(canvas, tag, new Vector2(x, y), new Vector2(cols * 100, rows * 100), tag);
        InventoryUI grid = panel.AddComponent<InventoryUI>();
        grid.rows = rows;
        grid.cols = cols;
        for (int i = 0; i < rows * cols; i++)
        {
            // i % cols gives the column and i / cols the row. Rows go downward, so y drops by 100
            // for each row. The 96 px size leaves a 4 px gap between neighbouring cells.
            GameObject cell = World.Rect(panel, "Cell" + i, new Vector2(x - cols * 50 + 50 + i % cols * 100, y + rows * 50 - 50 - i / cols * 100), new Vector2(96, 96), "ItemSlot");
            cell.AddComponent<Image>();
            cell.AddComponent<ItemSlotInfo>();
        }
        return grid;
    }

    T StatLine<T>() where T : DisplayStat
    {
        GameObject line = World.Child(hotkey.charStats, typeof(T).Name);
        T display = line.AddComponent<T>();
        display.text = line.AddComponent<TextMeshProUGUI>();
        return display;
    }

    /// <summary>
    /// Returns the text of the first T display found under the canvas. BuildHud creates exactly one
    /// of each kind.
    /// </summary>
    string Shown<T>() where T : DisplayStat { return canvas.GetComponentInChildren<T>().text.text; }

    /// <summary>The item's icon template, as its prefab holds it: slot infos pointing at the icon, click handlers, image and stack.</summary>
    EquipmentSlotInfo Icon(ItemProperties item)
    {
        item.blockSize = new ItemProperties.BlockSize { x = 1, y = 1 };
        item.itemUI = World.Child(itemTemplates, item.itemName);
        item.itemUI.AddComponent<RectTransform>().sizeDelta = new Vector2(65, 65);
        item.itemUI.AddComponent<Image>();
        // ItemSlotInfo and EquipmentSlotInfo both point at the icon itself, so a slot that
        // receives the icon can hand back both the item and its icon.
        item.itemUI.AddComponent<ItemSlotInfo>().itemUI = item.itemUI;
        EquipmentSlotInfo info = item.itemUI.AddComponent<EquipmentSlotInfo>();
        info.itemType = item.itemType;
        info.item = item;
        info.itemUI = item.itemUI;
        item.itemUI.AddComponent<ItemIconClick>();
        item.itemUI.AddComponent<ItemUIClick>();
        World.Child(item.itemUI, "Image").AddComponent<Image>();
        GameObject stack = World.Child(item.itemUI, "Stack");
        stack.AddComponent<TextMeshProUGUI>();
        stack.AddComponent<InventoryCellAmount>().maxAmount = 1;
        return info;
    }

    ArmorProperties Helmet(string name, int armor, int vit, float fireResistance)
    {
        ArmorProperties helmet = ScriptableObject.CreateInstance<ArmorProperties>();
        helmet.itemName = name;
        helmet.itemType = ItemProperties.ItemType.Armor;
        helmet.armorType = ItemProperties.ArmorType.Head;
        helmet.armor = armor;
        helmet.vit = vit;
        helmet.elementalResList = new List<CharacterProperties.Resistence> { new CharacterProperties.Resistence { resType = ItemProperties.ElementType.Fire, percent = fireResistance } };
        // The head slot on the icon's EquipmentSlotInfo is what lets the icon be dropped on
        // equipmentUI.head.
        Icon(helmet).armorType = ItemProperties.ArmorType.Head;
        return helmet;
    }

    AccessoryProperties Ring(string name, int critChance, int critDamage)
    {
        AccessoryProperties ring = ScriptableObject.CreateInstance<AccessoryProperties>();
        ring.itemName = name;
        ring.itemType = ItemProperties.ItemType.Accessory;
        ring.critChance = critChance;
        ring.critDmg = critDamage;
        ring.elementalResList = new List<CharacterProperties.Resistence>();
        // The icon claims the ring slot type. The tests expect a right-clicked ring to end up in
        // equipmentUI.rightRing.
        Icon(ring).accessoryType = ItemProperties.AccessoryType.Ring;
        return ring;
    }

    WeaponProperties Axe()
    {
        WeaponProperties axe = World.Weapon("Axe", 30);
        Icon(axe);
        return axe;
    }

    /// <summary>
    /// Null once the icon has left the cell, as with the equipped helmet in the first test.
    /// </summary>
    GameObject IconInCell(int row, int col) { return inventory.inventoryCells[row, col].itemUIObj; }

    Vector3 CellCenter(int row, int col) { return inventory.inventoryCells[row, col].cell.transform.position; }

    /// <summary>The pointer rests over a point for a frame, then the EventSystem hands the icon a click.</summary>
    static void Click(GameObject icon, Vector3 pointer, PointerEventData.InputButton button)
    {
        // The pointer is set and a frame runs before the click, so code that reads
        // Input.mousePosition during Update already sees the new spot. The frame after the click
        // lets moves and stat updates settle before the asserts run.
        Input.mousePosition = pointer;
        Host.Step();
        icon.GetComponent<ItemUIClick>().OnPointerClick(new PointerEventData(null) { position = pointer, button = button });
        Host.Step();
    }

    /// <summary>
    /// Reads the player's fire entry from the resistance list built by the stats code. Each test
    /// expects the value of the head item that is worn at that moment.
    /// </summary>
    float FireResistance() { return stat.ElementalResList.Find(res => res.resType == ItemProperties.ElementType.Fire).percent; }

    [Fact]
    public void WornGearShowsInTheStatsPanel()
    {
        // The grid fills left to right and then top to bottom: the helmet goes to (0, 0), the ring
        // to (0, 1) and the axe to (1, 0).
        BuildHud();
        ArmorProperties helmet = Helmet("Iron Helmet", 15, 3, 10);
        AccessoryProperties ring = Ring("Ruby Ring", 5, 30);
        WeaponProperties axe = Axe();
        Host.Step();
        inventoryManager.AddItem(helmet);
        inventoryManager.AddItem(ring);
        inventoryManager.AddItem(axe);

        GameObject helmetIcon = IconInCell(0, 0);
        // A left click at the helmet's cell picks up the icon, and a second left click over the
        // head slot drops it there. The right clicks on the ring and the axe equip them straight
        // from the grid.
        Click(helmetIcon, CellCenter(0, 0), PointerEventData.InputButton.Left);
        Click(helmetIcon, equipmentUI.head.transform.position, PointerEventData.InputButton.Left);
        Click(IconInCell(0, 1), CellCenter(0, 1), PointerEventData.InputButton.Right);
        Click(IconInCell(1, 0), CellCenter(1, 0), PointerEventData.InputButton.Right);

        Assert.Same(helmetIcon, equipmentUI.head.GetComponent<EquipmentSlotInfo>().itemUI);
        Assert.Same(ring, equipmentUI.rightRing.GetComponent<EquipmentSlotInfo>().item);
        Assert.Same(axe, equipmentUI.mainWeapon.GetComponent<EquipmentSlotInfo>().item);
        Assert.Null(IconInCell(0, 0));
        // Only the bonus comes from gear. The later test shows the bare values ARMOR 10, VITALITY
        // 5 and DAMAGE 22, so 10 + 15 = 25 and 5 + 3 = 8. The crit lines imply bases of 20% and
        // 150%.
        Assert.Equal("ARMOR: 25<color=#000000> (+15)", Shown<DisplayArmorStat>());
        Assert.Equal("VITALITY: 8<color=#000000> (+3)", Shown<DisplayVitStat>());
        Assert.Equal(10, FireResistance());
        Assert.Equal("CRITICAL CHANCE: 25% <color=#000000> (+5%)", Shown<DisplayCritChanceStat>());
        Assert.Equal("CRITICAL DAMAGE: 180% <color=#000000> (+30%)", Shown<DisplayCritDmg>());
        // The axe's 30 comes out as 33, the same 10% step that turns the default 20 into 22 in the
        // next test.
        Assert.Equal("DAMAGE: 33<color=#000000>(+30)", Shown<DisplayDamageStat>());
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void ReplacingAndRemovingGearRestoresTheStats()
    {
        BuildHud();
        ArmorProperties ironHelmet = Helmet("Iron Helmet", 15, 3, 10);
        ArmorProperties leatherCap = Helmet("Leather Cap", 5, 1, 20);
        AccessoryProperties ring = Ring("Ruby Ring", 5, 30);
        WeaponProperties axe = Axe();
        axe.weaponPSIndex = 1;
        Transform hand = equipmentUI.equipment.rightWeapon;
        World.Child(hand.gameObject, "AxeEffect", false);
        Host.Step();
        inventoryManager.AddItem(ironHelmet);
        inventoryManager.AddItem(leatherCap);
        inventoryManager.AddItem(axe);
        inventoryManager.AddItem(ring);
        // The iron helmet at (0, 0) and the axe at (1, 0) are right-clicked on. The cap is still
        // at (0, 1) and the ring at (1, 1).
        Click(IconInCell(0, 0), CellCenter(0, 0), PointerEventData.InputButton.Right);
        Click(IconInCell(1, 0), CellCenter(1, 0), PointerEventData.InputButton.Right);

        // Right click on the cap while the helmet is worn: they swap, only the cap counts.
        Click(IconInCell(0, 1), CellCenter(0, 1), PointerEventData.InputButton.Right);
        Assert.Same(leatherCap, equipmentUI.head.GetComponent<EquipmentSlotInfo>().item);
        Assert.Same(ironHelmet, inventory.inventoryCells[0, 1].item);
        // Armor 10 + 5 and vitality 5 + 1. The iron helmet's 15 and 3 no longer count, and its
        // fire 10 is replaced by the cap's 20.
        Assert.StartsWith("ARMOR: 15<", Shown<DisplayArmorStat>());
        Assert.StartsWith("VITALITY: 6<", Shown<DisplayVitStat>());
        Assert.Equal(20, FireResistance());

        // A ring dropped on the worn cap's slot is refused and stays in hand.
        ItemIconClick ringIcon = IconInCell(1, 1).GetComponent<ItemIconClick>();
        Click(ringIcon.gameObject, CellCenter(1, 1), PointerEventData.InputButton.Left);
        Click(ringIcon.gameObject, equipmentUI.head.transform.position, PointerEventData.InputButton.Left);
        Assert.True(ringIcon.IsMoving);
        Assert.Same(leatherCap, equipmentUI.head.GetComponent<EquipmentSlotInfo>().item);
        // A crit chance still at the base 20% shows the refused ring added nothing.
        Assert.StartsWith("CRITICAL CHANCE: 20% ", Shown<DisplayCritChanceStat>());

        // Right click on worn gear over the equipment panel takes it off, back into the grid; with
        // no weapon left the default sword is back in hand (20 damage, +10% from str).
        Click(equipmentUI.head.GetComponent<EquipmentSlotInfo>().itemUI, equipmentUI.head.transform.position, PointerEventData.InputButton.Right);
        Click(equipmentUI.mainWeapon.GetComponent<EquipmentSlotInfo>().itemUI, equipmentUI.mainWeapon.transform.position, PointerEventData.InputButton.Right);
        Assert.Null(equipmentUI.head.GetComponent<EquipmentSlotInfo>().item);
        Assert.Null(equipmentUI.mainWeapon.GetComponent<EquipmentSlotInfo>().item);
        // Removed gear goes to the first free cells. The cap takes (0, 0), which the iron helmet
        // vacated, and the axe returns to its own (1, 0).
        Assert.Equal(new ItemProperties[] { leatherCap, ironHelmet, axe }, new[] { inventory.inventoryCells[0, 0].item, inventory.inventoryCells[0, 1].item, inventory.inventoryCells[1, 0].item });
        Assert.Equal("ARMOR: 10<color=#000000> (+0)", Shown<DisplayArmorStat>());
        Assert.Equal("VITALITY: 5<color=#000000> (+0)", Shown<DisplayVitStat>());
        Assert.Equal(0, FireResistance());
        Assert.Equal("DAMAGE: 22<color=#000000>(+0)", Shown<DisplayDamageStat>());
        Assert.True(hand.GetChild(0).gameObject.activeSelf && !hand.GetChild(1).gameObject.activeSelf);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void TooltipShowsTheItemUnderThePointer()
    {
        BuildHud();
        // The tooltip is added after the canvas is already active, so it wakes with null
        // references. It only gets them wired on the next line.
        DisplayItemStats tooltip = canvas.AddComponent<DisplayItemStats>();
        tooltip.itemStats = World.Rect(canvas, "ItemStats", new Vector2(0, 0), new Vector2(200, 100));
        tooltip.itemName = World.Child(tooltip.itemStats, "Name").AddComponent<TextMeshProUGUI>();
        tooltip.itemDescription = World.Child(tooltip.itemStats, "Description").AddComponent<TextMeshProUGUI>();
        ArmorProperties helmet = Helmet("Iron Helmet", 15, 3, 10);
        helmet.itemDescription = "Keeps the head whole.";
        AccessoryProperties ring = Ring("Ruby Ring", 5, 30);
        ring.itemDescription = "Sharpens the eye.";
        Host.Step();
        inventoryManager.AddItem(helmet);
        inventoryManager.AddItem(ring);
        // Right-clicking the ring equips it, so the tooltip test can point at both a grid cell and
        // an equipment slot.
        Click(IconInCell(0, 1), CellCenter(0, 1), PointerEventData.InputButton.Right);

        Input.mousePosition = CellCenter(0, 0);
        Host.Step();
        Assert.True(tooltip.itemStats.activeSelf);
        Assert.Equal("Iron Helmet", tooltip.itemName.text);
        Assert.Equal("Keeps the head whole.", tooltip.itemDescription.text);
        // The tooltip panel moves to the hovered cell's position.
        Assert.Equal(CellCenter(0, 0), tooltip.itemStats.transform.position);

        Input.mousePosition = equipmentUI.rightRing.transform.position;
        Host.Step();
        Assert.Equal("Ruby Ring", tooltip.itemName.text);
        Assert.Equal("Sharpens the eye.", tooltip.itemDescription.text);

        Input.mousePosition = CellCenter(1, 1);
        Host.Step();
        // Cell (1, 1) was never filled, and pointing at an empty cell hides the tooltip.
        Assert.False(tooltip.itemStats.activeSelf);
        Assert.Empty(Host.Exceptions);
    }

    /// <summary>
    /// Holds the key for exactly one frame. The release comes after Step, so the next frame sees it
    /// up.
    /// </summary>
    static void Press(KeyCode key)
    {
        Host.PressKey(key);
        Host.Step();
        Host.ReleaseKey(key);
    }

    [Fact]
    public void HotkeysOpenAndClosePanels()
    {
        BuildHud();
        MiniMenuClick menuButton = World.Child(canvas, "MenuButton").AddComponent<MiniMenuClick>();
        menuButton.menu = hotkey.miniMenuSettings;
        GameObject[] panels = { hotkey.quest, hotkey.inventory, hotkey.equipment, hotkey.charStats };
        GameObject[] tips = { hotkey.tips, hotkey.tipsText, hotkey.equipmentTips, hotkey.iconTips };
        Host.Step();
        Assert.All(tips, tip => Assert.False(tip.activeSelf));

        // Escape closes every panel and the mini menu, whatever state they start in.
        Press(KeyCode.Escape);
        Assert.All(panels, panel => Assert.False(panel.activeSelf));
        Assert.False(hotkey.miniMenuSettings.activeSelf);

        Press(KeyCode.L);
        Assert.Equal(new[] { true, false, false, false }, panels.Select(panel => panel.activeSelf));
        Press(KeyCode.I);
        Press(KeyCode.O);
        Press(KeyCode.U);
        Assert.All(panels, panel => Assert.True(panel.activeSelf));
        Press(KeyCode.I);
        Assert.Equal(new[] { true, false, true, true }, panels.Select(panel => panel.activeSelf));

        menuButton.MenuClick();
        Assert.True(hotkey.miniMenuSettings.activeSelf);
        menuButton.MenuClick();
        Assert.False(hotkey.miniMenuSettings.activeSelf);
        // The menu is opened again so the next Escape has something to close.
        menuButton.MenuClick();
        Press(KeyCode.Escape);
        Assert.All(panels, panel => Assert.False(panel.activeSelf));
        Assert.False(hotkey.miniMenuSettings.activeSelf);

        // The tips show only while Tab is held and hide in the first frame after it is released.
        Host.PressKey(KeyCode.Tab);
        Host.Step();
        Assert.All(tips, tip => Assert.True(tip.activeSelf));
        Host.ReleaseKey(KeyCode.Tab);
        Host.Step();
        Assert.All(tips, tip => Assert.False(tip.activeSelf));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void HintShowsWhenThePlayerEntersAndGoesThreeSecondsLater()
    {
        // The player starts at z = -10, outside the 4-unit cube around the origin, so no trigger
        // fires yet.
        GameObject player = World.Player(new Vector3(0, 0, -10));
        GameObject hint = World.Child(World.Canvas(), "Hint");
        GameObject zone = new GameObject("HintZone");
        // The zone stays inactive until ShowUI has its uiObject, so the component wakes with the
        // hint already assigned.
        zone.SetActive(false);
        BoxCollider box = zone.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(4, 4, 4);
        zone.AddComponent<ShowUI>().uiObject = hint;
        zone.SetActive(true);
        Host.Step();
        Assert.False(hint.activeSelf);

        player.transform.position = Vector3.zero;
        Host.Step();
        Assert.True(hint.activeSelf);
        // The hint is still up at 2.9 s and destroyed by 3.1 s, together with the zone itself.
        Host.Run(2.9f);
        Assert.True(hint != null && hint.activeSelf);
        Host.Run(0.2f);
        Assert.True(hint == null);
        Assert.True(zone == null);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void ValidatorsKeepDigitsAndShapePhoneNumbers()
    {
        TMP_DigitValidator digits = ScriptableObject.CreateInstance<TMP_DigitValidator>();
        string text = "";
        int caret = 0;
        // An accepted character is returned and appended at the caret, which moves forward. A
        // rejected one returns (char)0 and leaves text and caret unchanged.
        Assert.Equal('4', digits.Validate(ref text, ref caret, '4'));
        Assert.Equal((char)0, digits.Validate(ref text, ref caret, 'a'));
        Assert.Equal('2', digits.Validate(ref text, ref caret, '2'));
        Assert.Equal("42", text);
        Assert.Equal(2, caret);

        TMP_PhoneNumberValidator phone = ScriptableObject.CreateInstance<TMP_PhoneNumberValidator>();
        text = "";
        caret = 0;
        // Only the ten digits are typed. The validator inserts the brackets, the space and the
        // dash itself.
        foreach (char typed in "1234567890")
            phone.Validate(ref text, ref caret, typed);
        Assert.Equal("(123) 456-7890", text);
        Assert.Equal(14, caret);
    }

    [Fact]
    public void PhoneValidatorShapesTextOfEveryLength()
    {
        const string number = "(123) 456-7890";
        TMP_PhoneNumberValidator phone = ScriptableObject.CreateInstance<TMP_PhoneNumberValidator>();
        // Text cut back to each length (as by deleting), then the next digit typed: the text
        // reaches that digit and the separators after it, the caret at its end.
        int[] shapedLength = { 2, 2, 3, 6, 7, 7, 7, 8, 10, 11, 11, 12, 13, 14, 14 };
        for (int length = 0; length <= number.Length; length++)
        {
            string text = number.Substring(0, length);
            int caret = length;
            // The next char is the first digit at or after the cut point, skipping separators.
            char next = length < number.Length ? number.Skip(length).First(char.IsDigit) : '5';
            Assert.Equal(next, phone.Validate(ref text, ref caret, next));
            Assert.Equal(number.Substring(0, shapedLength[length]), text);
            Assert.Equal(shapedLength[length], caret);
        }

        string typedSoFar = "(12";
        int caretSoFar = 3;
        // A typed separator is refused; only digits are accepted, and the validator places
        // separators itself.
        Assert.Equal((char)0, phone.Validate(ref typedSoFar, ref caretSoFar, '-'));
        Assert.Equal("(12", typedSoFar);
        Assert.Equal(3, caretSoFar);
    }
}
