/*
 * Tests for items from world loot to use: enemy and box drops, pickup into the inventory grid,
 * stacking and block placement, moving icons between the inventory and the hotbar, and consumable
 * effects over time. Each test starts from a reset Host and a player at the origin. Tests that
 * need the grids call OpenInventory. Items are ScriptableObject instances with an icon from
 * World.ItemIcon; loot adds a world prefab that points back at the item. Clicks set the pointer,
 * run one frame and then call ItemUIClick directly. A further Step is needed before checking
 * destroyed objects, because Unity destroys them at the end of a frame.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class ItemTests
{
    readonly GameObject player;
    InventoryUI inventory, hotbar;

    public ItemTests()
    {
        Host.Reset();
        player = World.Player(Vector3.zero);
        // Set once for every test here, before any energy value is read or asserted.
        player.GetComponent<Energy>().delay = 1000;
    }

    /// <summary>
    /// Defaults to a 3 × 4 inventory. The Step lets the new canvas components wake before items are
    /// added.
    /// </summary>
    void OpenInventory(int rows = 3, int cols = 4)
    {
        GameObject canvas = World.Inventory(player, rows, cols);
        inventory = canvas.GetComponent<UIHotkey>().inventory.GetComponent<InventoryUI>();
        hotbar = canvas.GetComponent<UIHotkey>().hotbar.GetComponent<InventoryUI>();
        Host.Step();
    }

    static ItemProperties Item(string name, int width = 1, int height = 1)
    {
        ItemProperties item = ScriptableObject.CreateInstance<ItemProperties>();
        item.itemName = name;
        item.itemType = ItemProperties.ItemType.Weapon;
        // x is the width in columns and y the height in rows. A 1 × 2 club fills (0, 2) and (1, 2)
        // in the multi-cell test.
        item.blockSize = new ItemProperties.BlockSize { x = width, y = height };
        World.ItemIcon(item);
        return item;
    }

    /// <summary>A consumable whose icon runs T, with its effect prefab when T spawns one.</summary>
    static ConsumableProperties Consumable<T>(float amount, int maxStack = 5) where T : ConsumableExecute
    {
        ConsumableProperties item = ScriptableObject.CreateInstance<ConsumableProperties>();
        item.itemName = typeof(T).Name;
        item.regenAmount = amount;
        item.blockSize = new ItemProperties.BlockSize { x = 1, y = 1 };
        T execute = World.ItemIcon(item, maxStack).AddComponent<T>();
        // GetField finds only public instance fields. When T has no "item" or "potionPS" field it
        // returns null, and the ?. skips that assignment.
        typeof(T).GetField("item")?.SetValue(execute, item);
        typeof(T).GetField("potionPS")?.SetValue(execute, World.Prefab("PotionEffect"));
        return item;
    }

    /// <summary>The item lying in the world as its prefab holds it.</summary>
    static GameObject Loot(ItemProperties item)
    {
        GameObject loot = World.Prefab(item.itemName, "Item");
        loot.AddComponent<ItemContainer>().itemProperties = item;
        loot.AddComponent<DropItemControl>().itemPickUpSound = World.Prefab("PickUpSound", "Sound");
        loot.AddComponent<SphereCollider>().isTrigger = true;
        // item.itemObj lets a test instantiate the same loot again, as the pickup test does for
        // its second potion.
        item.itemObj = loot;
        return loot;
    }

    static Vector2 Over(InventoryUI grid, int row, int col)
    {
        // The point lies 35 right of and 35 below the cell's position, so hit tests see the
        // pointer inside that cell.
        return grid.inventoryCells[row, col].cell.transform.position + new Vector3(35, -35, 0);
    }

    /// <summary>The mouse goes to a point for a frame, then the button clicks the icon under it.</summary>
    static void Click(GameObject icon, Vector2 at, PointerEventData.InputButton button = PointerEventData.InputButton.Left)
    {
        Input.mousePosition = at;
        Host.Step();
        // Unlike the panel tests, no frame runs after the click. Tests that check a destroyed icon
        // call Host.Step themselves.
        icon.GetComponent<ItemUIClick>().OnPointerClick(new PointerEventData(null) { button = button });
    }

    static string StackText(GameObject icon)
    {
        // A stack of one shows "" and a stack of two shows "2".
        return icon.transform.Find("Stack").GetComponent<TextMeshProUGUI>().text;
    }

    /// <summary>Puts one of the item in the inventory's first cell and right-clicks it.</summary>
    void Use(ItemProperties item)
    {
        // Uses cell (0, 0) only while that cell holds this item. The timed test relies on each
        // used item emptying the cell again.
        player.GetComponent<InventoryManager>().AddItem(item);
        Click(inventory.inventoryCells[0, 0].itemUIObj, Over(inventory, 0, 0), PointerEventData.InputButton.Right);
    }

    [Fact]
    public void DeadEnemyRollsItsLootAndABrokenBoxDropsItsItem()
    {
        ConsumableProperties potion = Consumable<SmallHPPotionExecute>(20);
        // A drop rate of 100 makes the potion drop on every roll, so at least one drop always
        // appears.
        potion.dropRate = 100;
        ItemProperties rare = Item("Rare");
        GameObject enemy = World.Enemy(new Vector3(0, 0, 5));
        enemy.GetComponent<DropItem>().item.Add(Loot(potion));
        enemy.GetComponent<DropItem>().itemHeightAdjustment = 0.5f;
        GameObject luckyEnemy = World.Enemy(new Vector3(5, 0, 5));
        luckyEnemy.GetComponent<DropItem>().item.Add(Loot(rare));
        Host.Step();

        enemy.GetComponent<Health>().SetCurrentValue(1000);
        luckyEnemy.GetComponent<Health>().SetCurrentValue(1000);
        // Between 1 and 3 loot objects may appear. All are potions from the first enemy, lifted
        // 0.5 by itemHeightAdjustment; the second enemy's "Rare" must not drop here.
        GameObject[] drops = GameObject.FindGameObjectsWithTag("Item");
        Assert.InRange(drops.Length, 1, 3);
        Assert.All(drops, drop => Assert.Same(potion, drop.GetComponent<ItemContainer>().itemProperties));
        Assert.All(drops, drop => Assert.Equal(new Vector3(0, 0.5f, 5), drop.transform.position));

        GameObject box = new GameObject("DropBox");
        box.transform.position = new Vector3(3, 0, 3);
        box.AddComponent<DropBoxControl>();
        SpawnItem spawn = box.AddComponent<SpawnItem>();
        spawn.item = Loot(Item("Sword"));
        spawn.itemHeightAdjustment = 1;
        // SpawnItem places the sword 1 unit above the box, at (3, 1, 3), and the box is gone by
        // the next frame.
        box.GetComponent<DropBoxControl>().SpawnItem();
        Host.Step();

        Assert.True(box == null);
        // Except removes the enemy drops found earlier, leaving exactly one new loot object, the
        // sword.
        GameObject sword = GameObject.FindGameObjectsWithTag("Item").Except(drops).Single();
        Assert.Equal("Sword", sword.GetComponent<ItemContainer>().itemProperties.itemName);
        Assert.Equal(new Vector3(3, 1, 3), sword.transform.position);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void PlayerPicksUpLootIntoTheInventory()
    {
        OpenInventory();
        ConsumableProperties potion = Consumable<SmallHPPotionExecute>(20);
        Object.Instantiate(Loot(potion), player.transform.position, Quaternion.identity);
        // A second copy of the same potion loot, so the two pickups stack in one cell.
        Object.Instantiate(potion.itemObj, player.transform.position, Quaternion.identity);
        Object.Instantiate(Loot(Item("Sword")), player.transform.position, Quaternion.identity);
        Host.Step();

        GameObject potionIcon = inventory.inventoryCells[0, 0].itemUIObj;
        Assert.Same(potion, potionIcon.GetComponent<ItemSlotInfo>().item);
        Assert.Equal("2", StackText(potionIcon));
        Assert.Equal("Sword", inventory.inventoryCells[0, 1].item.itemName);
        Assert.Same(inventory.inventoryCells[0, 1].cell.transform, inventory.inventoryCells[0, 1].itemUIObj.transform.parent);
        // itemList counts each pickup, so the two stacked potions count as 2 and the sword as 1.
        // Each pickup also leaves one "Sound" object, and every loot object is consumed.
        Assert.Equal(3, player.GetComponent<InventoryManager>().itemList.Count);
        Assert.Equal(3, GameObject.FindGameObjectsWithTag("Sound").Length);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Item"));
        GameObject text = player.GetComponent<ActionControl>().textPickupUI;
        Assert.True(text.activeSelf);
        // The pickup text shows the last item taken and is hidden again within 2.1 s.
        Assert.Equal("Sword added to inventory.", text.GetComponent<ItemTextManager>().itemName.text);

        Host.Run(2.1f);
        Assert.False(text.activeSelf);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void InventoryStacksToTheCellMaxPlacesBlocksInTheFirstFreeSpaceAndRefusesWhenFull()
    {
        OpenInventory(2, 4);
        InventoryManager manager = player.GetComponent<InventoryManager>();
        ConsumableProperties potion = Consumable<SmallHPPotionExecute>(20, maxStack: 2);
        // With maxStack 2, the third potion overflows into a new stack at (0, 1), which shows ""
        // for a single item.
        for (int i = 0; i < 3; i++) manager.AddItem(potion);
        Assert.Equal("2", StackText(inventory.inventoryCells[0, 0].itemUIObj));
        Assert.Equal("", StackText(inventory.inventoryCells[0, 1].itemUIObj));

        manager.AddItem(Item("Shield", 2, 2));
        Assert.Equal("Shield", inventory.inventoryCells[0, 2].item.itemName);
        // The 2 × 2 shield takes the first place it fits, (0, 2) to (1, 3), reading row by row.
        // One icon spans all four cells, and (1, 0) stays empty even though it is free.
        Assert.Same(inventory.inventoryCells[0, 2].itemUIObj, inventory.inventoryCells[1, 3].itemUIObj);
        Assert.Null(inventory.inventoryCells[1, 0].item);

        // The potion tops up the stack at (0, 1) to 2. The ring fills (1, 0) and the amulet (1,
        // 1), so all 8 cells are full and itemList holds 3 + 1 + 1 + 1 + 1 = 7.
        manager.AddItem(potion);
        manager.AddItem(Item("Ring"));
        manager.AddItem(Item("Amulet"));
        Assert.Equal("2", StackText(inventory.inventoryCells[0, 1].itemUIObj));
        Assert.Equal("Amulet", inventory.inventoryCells[1, 1].item.itemName);
        Assert.Equal(7, manager.itemList.Count);

        // With no room left the loot stays in the world and no pickup text appears.
        GameObject loot = Object.Instantiate(Loot(potion), player.transform.position, Quaternion.identity);
        Host.Step();
        Assert.Equal(7, manager.itemList.Count);
        Assert.False(loot == null);
        Assert.False(player.GetComponent<ActionControl>().textPickupUI.activeSelf);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void ABlockPastTheGridEdgeIsNotAvailable()
    {
        OpenInventory();
        InventoryManager manager = player.GetComponent<InventoryManager>();
        // The four rings fill row 0 of the 3 × 4 grid. The two-row spear is expected to be
        // refused: its loot stays, nothing is added and (2, 0) stays free.
        for (int i = 0; i < 4; i++) manager.AddItem(Item("Ring" + i));
        GameObject spear = Object.Instantiate(Loot(Item("Spear", 1, 2)), player.transform.position, Quaternion.identity);
        Host.Step();
        Assert.False(spear == null);
        Assert.Equal(4, manager.itemList.Count);
        Assert.False(inventory.inventoryCells[2, 0].isOccupied);
        Assert.False(player.GetComponent<ActionControl>().textPickupUI.activeSelf);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void AWideStackGrowsWhereItLiesAndItsLastOneFreesEveryCell()
    {
        OpenInventory();
        InventoryManager manager = player.GetComponent<InventoryManager>();
        ConsumableProperties bread = Consumable<SmallHPPotionExecute>(20);
        bread.blockSize = new ItemProperties.BlockSize { x = 2, y = 1 };
        manager.AddItem(Item("Ring"));
        // The wide bread is put at an explicit spot, (0, 1) to (0, 2). The next AddItem stacks
        // onto it there instead of taking a new place.
        manager.AddItem(bread, 0, 1);
        manager.AddItem(bread);
        GameObject loaf = inventory.inventoryCells[0, 1].itemUIObj;
        Assert.Equal("2", StackText(loaf));
        Assert.Equal("Ring", inventory.inventoryCells[0, 0].item.itemName);

        // Each removal takes one from the stack. The last one destroys the icon and frees both
        // cells the bread covered.
        inventory.RemoveItemFromUI(bread, 0, 1);
        Host.Step();
        Assert.Equal("", StackText(loaf));
        inventory.RemoveItemFromUI(bread, 0, 1);
        Host.Step();
        Assert.True(loaf == null);
        Assert.False(inventory.inventoryCells[0, 1].isOccupied || inventory.inventoryCells[0, 2].isOccupied);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void AMovedMultiCellItemFreesEveryCellItLeaves()
    {
        OpenInventory();
        InventoryManager manager = player.GetComponent<InventoryManager>();
        manager.AddItem(Item("Sword"));
        manager.AddItem(Item("Dagger"));
        manager.AddItem(Item("Club", 1, 2));
        GameObject clubIcon = inventory.inventoryCells[0, 2].itemUIObj;
        Assert.Same(clubIcon, inventory.inventoryCells[1, 2].itemUIObj);

        // The first click picks the club up from its top cell; the second drops it with its top at
        // (0, 3), so it now covers (0, 3) and (1, 3).
        Click(clubIcon, Over(inventory, 0, 2));
        Click(clubIcon, Over(inventory, 0, 3));
        Assert.Same(clubIcon, inventory.inventoryCells[1, 3].itemUIObj);
        Assert.False(inventory.inventoryCells[0, 2].isOccupied || inventory.inventoryCells[1, 2].isOccupied);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void IconsMoveSwapAndStackBetweenInventoryAndHotbar()
    {
        OpenInventory();
        InventoryManager manager = player.GetComponent<InventoryManager>();
        ConsumableProperties potion = Consumable<SmallHPPotionExecute>(20);
        manager.AddItem(potion);
        manager.AddItem(Item("Sword"));
        GameObject potionIcon = inventory.inventoryCells[0, 0].itemUIObj;
        GameObject swordIcon = inventory.inventoryCells[0, 1].itemUIObj;

        Click(potionIcon, Over(inventory, 0, 0));
        // Picking an icon up frees its cell at once, before it is dropped anywhere.
        Assert.False(inventory.inventoryCells[0, 0].isOccupied);
        Input.mousePosition = Over(inventory, 1, 2);
        Host.Step();
        // While an icon is held, the hovered cell turns green and the cell it left is white.
        Assert.Equal(Color.green, inventory.inventoryCells[1, 2].cell.GetComponent<UnityEngine.UI.Image>().color);
        Assert.Equal(Color.white, inventory.inventoryCells[0, 0].cell.GetComponent<UnityEngine.UI.Image>().color);
        Click(potionIcon, Over(inventory, 1, 2));
        Assert.Same(potionIcon, inventory.inventoryCells[1, 2].itemUIObj);
        Assert.Same(inventory.inventoryCells[1, 2].cell.transform, potionIcon.transform.parent);

        Click(swordIcon, Over(inventory, 0, 1));
        // Dropping the sword on the potion's cell swaps them: the sword takes the cell and the
        // potion is held again.
        Click(swordIcon, Over(inventory, 1, 2));
        Assert.Same(swordIcon, inventory.inventoryCells[1, 2].itemUIObj);
        Assert.True(potionIcon.GetComponent<ItemIconClick>().IsMoving);
        Click(potionIcon, Over(hotbar, 0, 0));
        Assert.Same(potionIcon, hotbar.inventoryCells[0, 0].itemUIObj);
        Assert.False(potionIcon.GetComponent<ItemIconClick>().IsMoving);

        manager.AddItem(potion);
        // The new potion lands in (0, 0), the first free cell. Dropping it on the hotbar potion
        // merges the two into one stack of 2, and the second icon is destroyed on the next frame.
        GameObject secondPotion = inventory.inventoryCells[0, 0].itemUIObj;
        Click(secondPotion, Over(inventory, 0, 0));
        Click(secondPotion, Over(hotbar, 0, 0));
        Host.Step();
        Assert.Equal("2", StackText(potionIcon));
        Assert.True(secondPotion == null);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void HotbarRefusesAnythingButConsumables()
    {
        OpenInventory();
        player.GetComponent<InventoryManager>().AddItem(Item("Sword"));
        GameObject swordIcon = inventory.inventoryCells[0, 0].itemUIObj;

        Click(swordIcon, Over(inventory, 0, 0));
        Click(swordIcon, Over(hotbar, 0, 0));
        Assert.True(swordIcon.GetComponent<ItemIconClick>().IsMoving);
        Assert.False(hotbar.inventoryCells[0, 0].isOccupied);

        // The refused sword stays in hand and can still be dropped in the inventory, here at (2,
        // 3).
        Click(swordIcon, Over(inventory, 2, 3));
        Assert.Same(swordIcon, inventory.inventoryCells[2, 3].itemUIObj);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void UsingAConsumableAppliesItAndTakesOneFromTheStack()
    {
        OpenInventory();
        InventoryManager manager = player.GetComponent<InventoryManager>();
        Health hp = player.GetComponent<Health>();
        Energy energy = player.GetComponent<Energy>();
        hp.CurrentValue = 10;
        energy.CurrentValue = 10;
        ConsumableProperties hpPotion = Consumable<SmallHPPotionExecute>(20);
        manager.AddItem(hpPotion);
        manager.AddItem(hpPotion);
        GameObject hpIcon = inventory.inventoryCells[0, 0].itemUIObj;

        Click(hpIcon, Over(inventory, 0, 0), PointerEventData.InputButton.Right);
        // A regenAmount of 20 heals 20% of max HP, starting from 10.
        Assert.Equal(10 + 0.2f * hp.MaxValue, hp.CurrentValue);
        Assert.Equal("", StackText(hpIcon));
        Assert.Equal(1, hpIcon.transform.Find("Stack").GetComponent<InventoryCellAmount>().Amount);
        Click(hpIcon, Over(inventory, 0, 0), PointerEventData.InputButton.Right);
        Host.Step();
        // Using the last one destroys the icon after a frame, frees the cell and empties itemList.
        Assert.True(hpIcon == null);
        Assert.False(inventory.inventoryCells[0, 0].isOccupied);
        Assert.Empty(manager.itemList);

        ConsumableProperties energyPotion = Consumable<LargeEnergyPotionExecute>(40);
        // AddItem with a grid argument puts the items straight into the hotbar.
        manager.AddItem(hotbar, energyPotion);
        manager.AddItem(hotbar, energyPotion);
        Input.mousePosition = Over(hotbar, 0, 0);
        Host.Step();
        // With the pointer over hotbar slot 0, Alpha1 uses one potion: energy rises from 10 to 50
        // and the stack drops to 1.
        Host.PressKey(KeyCode.Alpha1);
        Host.Step();
        Host.ReleaseKey(KeyCode.Alpha1);
        Assert.Equal(50, energy.CurrentValue);
        Assert.Equal(1, hotbar.inventoryCells[0, 0].itemUIObj.transform.Find("Stack").GetComponent<InventoryCellAmount>().Amount);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void AHotbarKeyTakesFromTheHotbarWhereverThePointerIs()
    {
        OpenInventory();
        InventoryManager manager = player.GetComponent<InventoryManager>();
        Health hp = player.GetComponent<Health>();
        hp.CurrentValue = 10;
        ConsumableProperties potion = Consumable<SmallHPPotionExecute>(20);
        manager.AddItem(hotbar, potion);
        manager.AddItem(hotbar, potion);
        manager.AddItem(Item("Ruby"));
        // The pointer rests on the inventory's ruby, but Alpha1 still uses hotbar slot 0, and the
        // ruby is left as it was.
        Input.mousePosition = Over(inventory, 0, 0);
        Host.Step();
        Host.PressKey(KeyCode.Alpha1);
        Host.Step();
        Host.ReleaseKey(KeyCode.Alpha1);
        Host.Step();
        Assert.Equal(10 + 0.2f * hp.MaxValue, hp.CurrentValue);
        Assert.Equal(1, hotbar.inventoryCells[0, 0].itemUIObj.transform.Find("Stack").GetComponent<InventoryCellAmount>().Amount);
        Assert.Equal("Ruby", inventory.inventoryCells[0, 0].itemUIObj.GetComponent<ItemSlotInfo>().item.itemName);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void TimedConsumablesLastTheirWhileThenWearOff()
    {
        OpenInventory();
        CharacterProperties stat = player.GetComponent<CharacterProperties>();
        Health hp = player.GetComponent<Health>();
        Energy energy = player.GetComponent<Energy>();
        int critChance = stat.CritChance;
        float maxHP = hp.MaxValue;
        hp.CurrentValue = 20;
        energy.CurrentValue = 60;

        // All nine items are used in one frame each through cell (0, 0), so their timed effects
        // start almost together.
        Use(Consumable<DefensePotionExecute>(50));
        Use(Consumable<EXPPotionExecute>(50));
        Use(Consumable<DamagePotionExecute>(3));
        Use(Consumable<Bread1Execute>(0));
        Use(Consumable<Ramen1Execute>(4));
        Use(Consumable<Rice1Execute>(2));
        Use(Consumable<SpeedPotionExecute>(0));
        Use(Consumable<Dumpling1Execute>(20));
        Use(Consumable<GodPotionExecute>(0));
        // Boosted values are read right after use. str 13, dex 10 and vit 7 compare with the
        // values 10, 5 and 5 they return to later.
        Assert.Equal(new[] { 13, 10, critChance + 4, 7 }, new[] { stat.str, stat.dex, stat.CritChance, stat.vit });
        Assert.Equal(5, stat.AtkSpeedIncrease);
        Assert.Equal(20 + 10 + 20, hp.CurrentValue);
        Assert.True(hp.MaxValue > maxHP);
        Assert.True(hp.isInvincible);
        Assert.Equal(60 + 10 + 20, energy.CurrentValue);

        // The timeline is cumulative: dex returns by 3.5 s. By 8.5 s invincibility is over, HP has
        // climbed to 90 and energy has reached a 120 max. By 11.5 s str and attack speed are back,
        // by 21.5 s crit chance, and by 31.5 s vitality, max HP and energy 100.
        Host.Run(3.5f);
        Assert.Equal(5, stat.dex);
        Host.Run(5);
        Assert.False(hp.isInvincible);
        Assert.Equal(20 + 50 + 20, hp.CurrentValue);
        Assert.Equal(120, energy.MaxValue);
        Assert.Equal(120, energy.CurrentValue);
        Host.Run(3);
        Assert.Equal(10, stat.str);
        Assert.Equal(0, stat.AtkSpeedIncrease);
        Host.Run(10);
        Assert.Equal(critChance, stat.CritChance);
        Host.Run(10);
        Assert.Equal(5, stat.vit);
        Assert.Equal(maxHP, hp.MaxValue);
        Assert.Equal(100, energy.MaxValue);
        Assert.Equal(100, energy.CurrentValue);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void PoisonBombHurtsNearEnemiesForItsDuration()
    {
        OpenInventory();
        GameObject near = World.Enemy(new Vector3(0, 0, 2));
        GameObject far = World.Enemy(new Vector3(0, 0, 10));
        GameObject bomb = World.Prefab("PoisonCloud", "Bomb");
        // DestroyObject is added disabled, so it does not remove the bomb during the test.
        bomb.AddComponent<DestroyObject>().enabled = false;
        SmokeBomb smoke = bomb.AddComponent<SmokeBomb>();
        smoke.range = 3;
        smoke.dmg = 10;
        smoke.refreshRate = 1;
        smoke.duration = 2.5f;
        ConsumableProperties poisonBomb = Consumable<PoisionBombExecute>(0);
        poisonBomb.itemUI.GetComponent<PoisionBombExecute>().bombPS = bomb;
        Host.Step();
        float fullHP = near.GetComponent<Health>().CurrentValue;

        Use(poisonBomb);
        // The cloud is still there at 2 s and gone by 5 s.
        Host.Run(2);
        Assert.Single(GameObject.FindGameObjectsWithTag("Bomb"));
        Host.Run(3);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Bomb"));
        // The enemy at distance 2 lies inside range 3 and ends 15 below full. The enemy at
        // distance 10 is untouched.
        Assert.Equal(fullHP - 3 * 5, near.GetComponent<Health>().CurrentValue);
        Assert.Equal(fullHP, far.GetComponent<Health>().CurrentValue);
        Assert.Empty(Host.Exceptions);
    }
}
