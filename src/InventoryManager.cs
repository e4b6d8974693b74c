/*
 * Keeps a list of items placed in the inventory and passes add, remove, place and stack requests
 * on to an InventoryUI grid, which holds the actual cells. Most operations come in two forms: one
 * uses the inventoryUI field and the other takes a grid as a parameter, but both forms share one
 * itemList. Placement calls ask the grid whether the cells are free or can stack, and check that
 * the item's blockSize, x columns by y rows, fits from the given row and column before they
 * commit.
 */
using System.Collections.Generic;
using UnityEngine;

public class InventoryManager : MonoBehaviour
{
    /// <summary>
    /// Replaced with a new list in Start, so any entries set before Start are discarded.
    /// </summary>
    public List<ItemProperties> itemList;
    public InventoryUI inventoryUI;
    /// <summary>
    /// Grid size copied once in Start; later size changes on the UI are not seen by the field-based
    /// AssignItem.
    /// </summary>
    int rows;
    int cols;

    // Start is called before the first frame update
    void Start()
    {
        itemList = new List<ItemProperties>();
        // Without a UI at start, rows and cols stay 0 and the bounds check of AssignItem without
        // an explicit UI always fails.
        if (inventoryUI != null)
        {
            rows = inventoryUI.rows;
            cols = inventoryUI.cols;
        }
    }
    #region AddItem
    /// <summary>
    /// Lets the UI choose the cell; the item is listed only if the UI reports success, and that
    /// result is returned.
    /// </summary>
    public bool AddItem(ItemProperties item)
    {
        bool added = inventoryUI.AddItemToUIArranged(item);
        if (added)
            itemList.Add(item);
        return added;
    }

    /// <summary>
    /// Same as the overload above on the given grid, but the success result is not returned.
    /// </summary>
    public void AddItem(InventoryUI inventoryUI, ItemProperties item)
    {
        if (inventoryUI.AddItemToUIArranged(item))
            itemList.Add(item);
    }

    public void AddItem(ItemProperties item, int row, int col)
    {
        // Bounds are read from the UI itself, so an item the UI places is always listed.
        if (inventoryUI.AddItemToUI(item, row, col) && item.blockSize.y + row <= inventoryUI.rows && item.blockSize.x + col <= inventoryUI.cols)
            itemList.Add(item);
    }

    public void AddItem(InventoryUI inventoryUI, ItemProperties item, int row, int col)
    {
        // Example: an item with blockSize x 2, y 3 at row 1, col 4 on a 4-row, 6-column grid
        // passes, since 3+1 <= 4 and 2+4 <= 6; at row 2 it fails, since 3+2 > 4.
        if (inventoryUI.AddItemToUI(item, row, col) && item.blockSize.y + row <= inventoryUI.rows && item.blockSize.x + col <= inventoryUI.cols)
            itemList.Add(item);
    }
    #endregion

    #region RemoveItem
    public void RemoveItem(ItemProperties item, int row, int col)
    {
        // The UI is updated first; List.Remove drops only the first matching entry, so a duplicate
        // stays listed.
        inventoryUI.RemoveItemFromUI(item, row, col);
        itemList.Remove(item);
    }

    public void RemoveItem(InventoryUI inventoryUI, ItemProperties item, int row, int col)
    {
        inventoryUI.RemoveItemFromUI(item, row, col);
        itemList.Remove(item);
    }
    #endregion

    #region AssignItem
    public bool AssignItem(GameObject itemUIObj, ItemProperties item, int row, int col)
    {
        // Uses the cached rows and cols, unlike the overload below, which reads the size of the
        // grid passed in.
        if (inventoryUI.CheckAvailableBlock(item.blockSize, row, col) && item.blockSize.y + row <= rows && item.blockSize.x + col <= cols)
        {
            // Assigning only changes the grid; itemList stays as it is.
            inventoryUI.AssignItemBlock(itemUIObj, item, row, col);
            return true;
        }
        else
            return false;
    }

    public bool AssignItem(InventoryUI inventoryUI, GameObject itemUIObj, ItemProperties item, int row, int col)
    {
        if (inventoryUI.CheckAvailableBlock(item.blockSize, row, col) && item.blockSize.y + row <= inventoryUI.rows && item.blockSize.x + col <= inventoryUI.cols)
        {
            inventoryUI.AssignItemBlock(itemUIObj, item, row, col);
            return true;
        }
        else
            return false;
    }

    public bool AssignItemStack(InventoryUI inventoryUI, ItemProperties item, int row, int col)
    {
        // Stack variants ask the grid whether the item can stack at that cell, instead of whether
        // the cells are free.
        if (inventoryUI.CheckAvailableBlockStack(item, row, col) && item.blockSize.y + row <= inventoryUI.rows && item.blockSize.x + col <= inventoryUI.cols)
        {
            inventoryUI.AssignItemBlockStack(item, row, col);
            return true;
        }
        else
            return false;
    }

    public bool AssignItemStack(InventoryUI inventoryUI, ItemProperties item, int row, int col, int amount)
    {
        if (inventoryUI.CheckAvailableBlockStack(item, row, col) && item.blockSize.y + row <= inventoryUI.rows && item.blockSize.x + col <= inventoryUI.cols)
        {
            // Passes an explicit amount; the overload above leaves the amount to the grid.
            inventoryUI.AssignItemBlockStack(item, row, col, amount);
            return true;
        }
        else
            return false;
    }
    #endregion

    /// <summary>
    /// Unassign calls go straight to the grid, with no bounds check and no change to itemList.
    /// </summary>
    public void UnAssignItem(ItemProperties item, int row, int col)
    {
        inventoryUI.UnassignItemBlock(item, row, col);
    }

    public void UnAssignItem(InventoryUI inventoryUI, ItemProperties item, int row, int col)
    {
        inventoryUI.UnassignItemBlock(item, row, col);
    }

    public void UnAssignItemStack(InventoryUI inventoryUI, ItemProperties item, int row, int col)
    {
        inventoryUI.UnassignItemBlockStack(item, row, col);
    }

    public void UnAssignItemStack(InventoryUI inventoryUI, ItemProperties item, int row, int col, int amount)
    {
        inventoryUI.UnassignItemBlockStack(item, row, col, amount);
    }
}
