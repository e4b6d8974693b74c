/*
 * Drives one item icon through pickup, dragging, dropping and use. Left clicks toggle IsMoving
 * through MouseOnItemUIEvent: picking up frees the icon from its grid or equipment slot, and
 * dropping raycasts under the cursor to place, stack, swap or equip it through InventoryManager,
 * InventoryUI and EquipmentUI. While the icon is moving, Update keeps it under the cursor and
 * highlights the target cells. Every frame, Update also points inventoryUI at the hotbar or
 * inventory panel under the cursor, and both click handlers act on that panel. Start must have run
 * to cache the components and the canvas's GraphicRaycaster these steps use.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ItemIconClick : MonoBehaviour
{
    private GameObject canvas;
    private GameObject player;

    private InventoryManager inventoryManager;

    //Track the inventory UI in which the item is sitting in
    private InventoryUI inventoryUI;

    private EquipmentUI equipmentUI;
    private EquipmentSlotInfo equipmentSlotInfo;

    Image image;
    RectTransform rect;
    GraphicRaycaster gr;

    ItemSlotInfo slotInfo;
    InventoryCellAmount cellAmount;

    bool isMoving;

    void Start()
    {
        image = GetComponent<Image>();
        rect = GetComponent<RectTransform>();
        player = GameObject.FindGameObjectWithTag("Player");
        canvas = transform.root.gameObject;
        // The canvas is the icon's root object, and its UIHotkey supplies the equipment panel.
        equipmentUI = canvas.GetComponent<UIHotkey>().equipment.GetComponent<EquipmentUI>();
        gr = canvas.GetComponent<GraphicRaycaster>();
        inventoryManager = player.GetComponent<InventoryManager>();
        slotInfo = GetComponent<ItemSlotInfo>();
        equipmentSlotInfo = GetComponent<EquipmentSlotInfo>();

        // This icon's stack counter, used when part of a dragged stack moves onto another.
        cellAmount = transform.Find("Stack").GetComponent<InventoryCellAmount>();

        IsMoving = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (IsMoving)
        {
            // Offsets the cursor by half the icon's size: a 65x65 icon with the cursor at (400,
            // 300) is placed at (367.5, 332.5).
            Vector3 mousePosition = Input.mousePosition;
            mousePosition.x = mousePosition.x - rect.sizeDelta.x / 2;
            mousePosition.y = mousePosition.y + rect.sizeDelta.y / 2;
            rect.position = mousePosition;

            //Hightlight inventory cells
            if (inventoryUI != null)
            {
                // The raycast uses the icon's position rather than the cursor, so the cell under
                // that point becomes the top-left of the highlighted footprint.
                PointerEventData pointerEventData = new PointerEventData(null);
                List<RaycastResult> list = new List<RaycastResult>();
                pointerEventData.position = rect.position;
                gr.Raycast(pointerEventData, list);
                if (list.Count > 0)
                {
                    // List.Find on this struct list returns a default RaycastResult, whose
                    // gameObject is null, when no hit has the tag; hence the null check.
                    RaycastResult target = list.Find(item => item.gameObject.tag == "ItemSlot");
                    if(target.gameObject != null)
                    {
                        ItemSlotInfo candidateSlotInfo = target.gameObject.GetComponent<ItemSlotInfo>();
                        inventoryUI.HightLightCell(slotInfo.item.blockSize, candidateSlotInfo.y, candidateSlotInfo.x);
                    }  
                }
            }

        }

        // Runs every frame, moving or not; over neither panel, inventoryUI keeps its previous
        // value.
        if (CheckIfOnHotBar())
        {
            inventoryUI = GameObject.FindGameObjectWithTag("Hotbar").GetComponentInChildren<InventoryUI>();
        }
        else if (CheckIfOnInventory())
        {
            inventoryUI = GameObject.FindGameObjectWithTag("Inventory").GetComponentInChildren<InventoryUI>();
        }
    }

    /// <summary>
    /// True if any UI element under the cursor is tagged Hotbar; the two checks below do the same
    /// for Inventory and Equipment.
    /// </summary>
    bool CheckIfOnHotBar()
    {
        PointerEventData pointerEventData = new PointerEventData(null);
        List<RaycastResult> list = new List<RaycastResult>();
        pointerEventData.position = Input.mousePosition;
        gr.Raycast(pointerEventData, list);
        if (list.Count > 0)
        {
            RaycastResult target = list.Find(item => item.gameObject.tag == "Hotbar");
            if (target.gameObject != null)
                return true;
        }

        return false;
    }

    bool CheckIfOnInventory()
    {
        PointerEventData pointerEventData = new PointerEventData(null);
        List<RaycastResult> list = new List<RaycastResult>();
        pointerEventData.position = Input.mousePosition;
        gr.Raycast(pointerEventData, list);
        if (list.Count > 0)
        {
            RaycastResult target = list.Find(item => item.gameObject.tag == "Inventory");
            if (target.gameObject != null)
                return true;
        }

        return false;
    }

    bool CheckIfOnEquipment()
    {
        PointerEventData pointerEventData = new PointerEventData(null);
        List<RaycastResult> list = new List<RaycastResult>();
        pointerEventData.position = Input.mousePosition;
        gr.Raycast(pointerEventData, list);
        if (list.Count > 0)
        {
            RaycastResult target = list.Find(item => item.gameObject.tag == "Equipment");
            if (target.gameObject != null)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Called on left click: the first click lifts the icon and the next tries to drop it. IsMoving
    /// stays true whenever a drop finds nowhere to go, so the icon keeps following the cursor.
    /// </summary>
    public void MouseOnItemUIEvent()
    {
        //e.g. Moving around Item
        if (!IsMoving)
        {
            //Unassign Item Block for moving around
            if (transform.parent.tag == "EquipmentSlot")  //Check if info is in ItemSlot or EquipmentSlot
                equipmentUI.UnassignEquipment(equipmentSlotInfo, transform.parent.GetComponent<EquipmentSlotInfo>());
            else    //Inventory
                inventoryManager.UnAssignItem(inventoryUI, slotInfo.item, slotInfo.y, slotInfo.x);

            // The last sibling is drawn on top, so the dragged icon isn't hidden behind other UI.
            rect.SetAsLastSibling();
            IsMoving = true;
        }
        else //Assigning the moving item back to inventory
        {
            PointerEventData pointerEventData = new PointerEventData(null);
            List<RaycastResult> list = new List<RaycastResult>();
            pointerEventData.position = Input.mousePosition;
            gr.Raycast(pointerEventData, list);
            if (list.Count > 0)
            {
                RaycastResult target = list.Find(item => item.gameObject.tag == "EquipmentSlot");
                // Only icons with EquipmentSlotInfo can go into equipment slots. This branch
                // returns even when assignment fails, so the grid checks below are skipped.
                if (target.gameObject != null && equipmentSlotInfo != null)
                {
                    EquipmentSlotInfo candidateSlotInfo = target.gameObject.GetComponent<EquipmentSlotInfo>();

                    if (candidateSlotInfo.item == null) //Unoccupied slot
                    {
                        if (equipmentUI.AssignEquipment(slotInfo, candidateSlotInfo))
                            IsMoving = false;
                    }
                    else
                    {
                        equipmentUI.ReplaceEquipment(slotInfo, candidateSlotInfo);
                    }
                    return;
                }
                else
                {
                    target = list.Find(item => item.gameObject.tag == "ItemSlot");
                    if (target.gameObject != null)
                    {
                        ItemSlotInfo candidateSlotInfo = target.gameObject.GetComponent<ItemSlotInfo>();
                        // The inventory takes any item; the hotbar takes only consumables.
                        if (inventoryUI.tag == "Inventory" || (slotInfo.item.itemType == ItemProperties.ItemType.Consumable && inventoryUI.tag == "Hotbar"))
                        {
                            if (inventoryManager.AssignItem(inventoryUI, this.gameObject, slotInfo.item, candidateSlotInfo.y, candidateSlotInfo.x))
                                IsMoving = false;
                            else
                            {
                                // If plain placement failed, a drop is still allowed when at most
                                // one item lies under the footprint; that item is then stacked
                                // onto or swapped out.
                                if (inventoryUI.CheckReplacementBlock(slotInfo.item.blockSize, candidateSlotInfo.y, candidateSlotInfo.x)) //Replacement
                                {
                                    InventoryUI.InventoryCell cell = inventoryUI.GetUnderneathCell(slotInfo.item.blockSize, candidateSlotInfo.y, candidateSlotInfo.x);
                                    if (cell.itemUIObj != null)
                                    {
                                        ItemIconClick itemUIClicked = cell.itemUIObj.GetComponent<ItemIconClick>();
                                        ItemSlotInfo underneathSlot = inventoryUI.inventoryCells[cell.row, cell.col].firstCell.GetComponent<ItemSlotInfo>();
                                        //Set to Last Sibling in canvas for drawing order
                                        cell.itemUIObj.GetComponent<RectTransform>().SetAsLastSibling();

                                        //Less than or equal amount by targeting stack, adding to it
                                        if (inventoryUI.CheckAvailableBlockStack(candidateSlotInfo.item, candidateSlotInfo.y, candidateSlotInfo.x) && slotInfo.item.itemType == ItemProperties.ItemType.Consumable 
                                            && candidateSlotInfo.item == slotInfo.item)
                                        {
                                            //Manage stack count
                                            InventoryCellAmount otherCellAmount = cell.itemUIObj.transform.Find("Stack").GetComponent<InventoryCellAmount>();
                                            // Moves no more than the target has room for: dragging
                                            // 7 onto 8 with a maximum of 10 moves 2, leaving 5 in
                                            // hand and 10 in place, and the dragged icon stays in
                                            // hand.
                                            int amount = GetAmountToStack(cellAmount.Amount, otherCellAmount.Amount, otherCellAmount.maxAmount);
                                            cellAmount.DecrementStack(amount);

                                            //assign it
                                            inventoryUI.AssignItemBlockStack(candidateSlotInfo.item, candidateSlotInfo.y, candidateSlotInfo.x, amount);
                                        }
                                        else //replacing swapping
                                        {
                                            //unassign it
                                            inventoryManager.UnAssignItem(inventoryUI, inventoryUI.inventoryCells[cell.row, cell.col].item, underneathSlot.y, underneathSlot.x);
                                            // The displaced item now follows the cursor, so the
                                            // next click drops it.
                                            itemUIClicked.IsMoving = true;
                                            //Assign it
                                            inventoryManager.AssignItem(inventoryUI, this.gameObject, slotInfo.item, candidateSlotInfo.y, candidateSlotInfo.x);
                                            IsMoving = false;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the smaller of from and the room left, toMaxStack - to.
    /// </summary>
    private int GetAmountToStack(int from, int to, int toMaxStack)
    {
        int remainder = toMaxStack - to;
        if (from > remainder)
            return remainder;
        else return from;
    }
    
    /// <summary>
    /// Called on right click with this icon's slot info; does nothing until hovering a panel has
    /// set inventoryUI.
    /// </summary>
    public void UseItemUIEvent(ItemSlotInfo slotInfo)
    {
        if (inventoryUI != null)
        {
            if (slotInfo.item.itemType == ItemProperties.ItemType.Consumable)
            {
                inventoryUI.ExecuteCoroutine(slotInfo);

                // From the hotbar, one item comes off the stack through RemoveItemFromUI; in the
                // inventory, removal goes through InventoryManager.
                if (inventoryUI.gameObject.tag == "Hotbar")
                {
                    slotInfo.GetComponent<ItemIconClick>().UseItemUIEventHotBar();
                }
                else
                {
                    inventoryManager.RemoveItem(slotInfo.item, slotInfo.y, slotInfo.x);
                }
            }
            else
            {
                EquipmentSlotInfo equipmentSlotInfo = slotInfo.GetComponent<EquipmentSlotInfo>();
                EquipmentSlotInfo candidateSlot = null;

                // Over the equipment panel the click unequips: the item goes to the first free
                // inventory slot and leaves its equipment slot.
                if (CheckIfOnEquipment()) //Card is on equipment list
                {
                    if (equipmentUI.CheckOccupiedSlot(equipmentSlotInfo, out candidateSlot))
                    {
                        if(candidateSlot != null)
                        {
                            inventoryUI.AddItemToUIArranged(slotInfo.item);
                            equipmentUI.RemoveEquipment(equipmentSlotInfo, candidateSlot);
                        }
                    }
                }
                else
                {
                    // Otherwise the icon leaves the grid first, then goes to a free matching
                    // equipment slot or swaps with the equipped item.
                    if (inventoryUI.UnassignItemBlock(slotInfo.item, slotInfo.y, slotInfo.x) != null)
                    {
                        if (equipmentUI.CheckFreeSlot(equipmentSlotInfo, out candidateSlot) && candidateSlot != null) //Assign 
                        {
                            equipmentUI.AssignEquipment(slotInfo, candidateSlot);
                        }
                        else if (equipmentUI.CheckOccupiedSlot(equipmentSlotInfo, out candidateSlot)) //or Swap Equipment
                        {
                            if (candidateSlot != null)
                            {
                                // The equipped item's icon takes this icon's old grid position;
                                // the cell found next is its top-left cell, since that block was
                                // anchored at the same row and column.
                                inventoryManager.AssignItem(candidateSlot.itemUI, candidateSlot.item, slotInfo.y, slotInfo.x);
                                InventoryUI.InventoryCell cell = inventoryUI.GetUnderneathCell(slotInfo.item.blockSize, slotInfo.y, slotInfo.x);
                                equipmentUI.ReplaceEquipment(slotInfo, candidateSlot);

                                // The returned icon is stopped and parented to its cell so it
                                // stays in the grid instead of following the cursor.
                                cell.itemUIObj.GetComponent<ItemIconClick>().IsMoving = false;
                                cell.itemUIObj.transform.SetParent(cell.cell.transform);
                            }
                            
                        }
                    }
                }
            }

            //audio
            if (slotInfo.item.audioClip != null)
            {
                // Plays for any use, consumable or equipment, at the player's position.
                Instantiate(slotInfo.item.audioClip, player.transform.position, Quaternion.identity);
            }
        }
        
    }

    /// <summary>
    /// Removes through the hotbar panel, where a consumable loses one from its stack and its icon
    /// is destroyed once the stack is empty.
    /// </summary>
    public void UseItemUIEventHotBar()
    {
        GameObject.FindGameObjectWithTag("Hotbar").GetComponentInChildren<InventoryUI>().RemoveItemFromUI(slotInfo.item, slotInfo.y, slotInfo.x);
    }

    public bool IsMoving { get => isMoving; set => isMoving = value; }
}
