/*
 * Keeps a rows-by-cols grid of inventory cells and uses it to place, stack, move and remove item
 * icons on a UI panel. Initialize must run first: it builds inventoryCells from the panel's
 * children, and every other method indexes that array. An item covers a block of blockSize.y rows
 * by blockSize.x columns, anchored at its top-left cell. Every covered cell records the same item,
 * the same icon and that top-left cell as firstCell, which is how later calls find a block's owner
 * and its shared stack counter. Placement checks a block with the CheckAvailable methods and then
 * calls an Assign method. The Unassign methods free a block and hand the freed icon back for the
 * caller to move or destroy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InventoryUI : MonoBehaviour
{
    /// <summary>
    /// Grid size; Initialize expects at least rows times cols child objects under this panel.
    /// </summary>
    public int rows;
    public int cols;

    /// <summary>
    /// Spacing that turns a row and column into an icon position: x = col*cellWidth +
    /// (col+1)*paddingX + marginX, and y is the same sum over rows with a minus sign, so rows run
    /// downward from the panel's origin.
    /// </summary>
    public float paddingX;
    public float paddingY;

    public float marginX;
    public float marginY;

    /// <summary>
    /// Indexed [row, col] and created in Initialize.
    /// </summary>
    public InventoryCell[,] inventoryCells;

    /// <summary>
    /// One grid slot: cell is its UI object, firstCell the top-left cell of the block covering it,
    /// itemUIObj the icon shared by that block, and isOccupied whether any block covers it.
    /// </summary>
    [Serializable] public class InventoryCell
    {
        public GameObject cell;
        public GameObject firstCell;
        public ItemProperties item;
        public GameObject itemUIObj;
        public int row;
        public int col;
        public bool isOccupied;
    }

    public List<InventoryCell> inventories;

    /// <summary>
    /// Tint that HightLightCell gives to free cells under the dragged item's footprint.
    /// </summary>
    public Color cellHighLight;

    public InventoryUI hotBar;

    private void Awake()
    {
    }

    #region AddItemFunctions
    /// <summary>
    /// Returns false only when no free slot exists and, for a consumable, no stack of the same item
    /// has room.
    /// </summary>
    public bool AddItemToUIArranged(ItemProperties item)
    {
        // Candidate origins step by the block size, so only a block-sized lattice is tried: a
        // 2-wide, 2-tall item in a 4x4 grid checks (0,0), (0,2), (2,0) and (2,2) in that order,
        // and the first free one is kept.
        int availableRow = -1;
        int availableCol = -1;

        //Blockable Item Loop
        for (int x = 0; x < rows; x += item.blockSize.y)
        {
            bool availableCell = false;
            for (int y = 0; y < cols; y += item.blockSize.x)
            {
                //Search available slots for item
                if (CheckAvailableBlock(item.blockSize, x, y))
                {
                    availableRow = x;
                    availableCol = y;
                    availableCell = true; //Found empty cell
                    break;
                }
            }
            // Breaking out of both loops keeps the first free origin in row-major order.
            if (availableCell == true) break; //Found empty cell
        }

        //Consumable Item Loop, Assign new stack
        if (item.itemType == ItemProperties.ItemType.Consumable)
        {
            // Even though a free origin may already be known, a consumable first looks for a stack
            // of the same item with room. Only top-left cells (firstCell == cell) are tested, so
            // each stack is counted once. The first match gains one in its counter, and the call
            // ends there.
            for (int x = 0; x < rows; x++)
            {
                for (int y = 0; y < cols; y++)
                {
                    //Then search the same id by stacking amount, from the top-left cell of a stack
                    //of this item, which holds its icon
                    if (!CheckAvailableBlock(item.blockSize, x, y) && inventoryCells[x, y].item == item && inventoryCells[x, y].firstCell == inventoryCells[x, y].cell)
                    {
                        if (CheckAvailableBlockStack(item, x, y))
                        {
                            //Incremnet the stack number
                            AssignItemBlockStack(item, x, y);
                            return true;
                        }
                    }
                }
            }
        }
        
        // Reached by non-consumables, or by consumables with no stack to join; -1 means the
        // lattice search found nothing.
        if(availableRow >= 0 && availableCol >= 0)
        {
            AssignItemBlock(item, availableRow, availableCol);
            return true;
        }
        else return false;
        
    }

    /// <summary>
    /// Places a new icon with its block's top-left at (row, col). Returns false, with nothing
    /// changed, if the block runs off the grid or overlaps any occupied cell.
    /// </summary>
    public bool AddItemToUI(ItemProperties item, int row, int col)
    {
        if(CheckAvailableBlock(item.blockSize, row, col))
        {
            AssignItemBlock(item, row, col);
            return true;
        }
        else return false;
    }

    /// <summary>
    /// A non-consumable loses its whole block and icon. A consumable loses one from its stack, and
    /// UnassignItemBlockStack returns the icon to destroy only once that stack is emptied,
    /// otherwise null.
    /// </summary>
    public void RemoveItemFromUI(ItemProperties item, int row, int col)
    {
        if (item.itemType != ItemProperties.ItemType.Consumable)
            Destroy(UnassignItemBlock(item, row, col));
        else
            Destroy(UnassignItemBlockStack(item, row, col));
    }
    #endregion
    /// <summary>
    /// Only item and isOccupied are reset; firstCell, itemUIObj, the cells' ItemSlotInfo and the
    /// icon objects keep their values.
    /// </summary>
    private void ClearInventory()
    {
        for (int x = 0; x < rows; x++)
        {
            for (int y = 0; y < cols; y++)
            {
                inventoryCells[x, y].item = null;
                inventoryCells[x, y].isOccupied = false;
            }
        }
    }
    #region HightlightFunctions
    /// <summary>
    /// True when no covered cell is occupied. A block that runs past the grid edge is not available.
    /// </summary>
    public bool CheckAvailableBlock(ItemProperties.BlockSize blockSize, int row, int col)
    {
        // Bounds are checked first so the loops never index past the array: with rows 4, a 2-tall
        // block at row 3 gives 5 > 4 and returns false.
        if(blockSize.y + row <= rows)
        {
            if (blockSize.x + col <= cols)
            {
                for(int i = row; i < blockSize.y + row; i++)
                {
                    for (int j = col; j < blockSize.x + col; j++)
                        if (inventoryCells[i, j].isOccupied)
                            return false;
                }
            }
            else return false;
        }
        else return false;
        return true;
    }

    /// <summary>
    /// True when the block fits on the grid and at least one covered cell holds this same item with
    /// a stack counter below its maximum; false otherwise, including off-grid.
    /// </summary>
    public bool CheckAvailableBlockStack(ItemProperties itemProperties, int row, int col)
    {
        if (itemProperties.blockSize.y + row <= rows)
        {
            if (itemProperties.blockSize.x + col <= cols)
            {
                for (int i = row; i < itemProperties.blockSize.y + row; i++)
                {
                    for (int j = col; j < itemProperties.blockSize.x + col; j++)
                        if (inventoryCells[i, j].item == itemProperties)
                        {
                            InventoryCellAmount cellAmount = inventoryCells[i, j].itemUIObj.transform.Find("Stack").GetComponent<InventoryCellAmount>();
                            if (!cellAmount.IsAtMax())
                                return true;
                        }
                            
                }
            }
        }
        return false;
    }

    /// <summary>
    /// True when the block fits and the cells under it belong to at most one item, so a drop there
    /// can stack onto or replace that single item; an empty area also returns true.
    /// </summary>
    public bool CheckReplacementBlock(ItemProperties.BlockSize blockSize, int row, int col)
    {
        int uniqueCount = 0;
        GameObject oldPtr = null;
        if (blockSize.y + row <= rows)
        {
            if (blockSize.x + col <= cols)
            {
                for (int i = row; i < blockSize.y + row; i++)
                {
                    for (int j = col; j < blockSize.x + col; j++)
                    {
                        if (inventoryCells[i, j].item != null)
                        {
                            // oldPtr changes only on a new owner, so empty cells between cells of
                            // one item don't add to the count, while two different items give at
                            // least 2.
                            if(oldPtr != inventoryCells[i, j].firstCell)
                            {
                                oldPtr = inventoryCells[i, j].firstCell;
                                uniqueCount++;
                            }
                        }
                    }
                }
            }
            else return false;
        }
        else return false;
        if (uniqueCount > 1)
            return false;
        else return true;
    }

    /// <summary>
    /// A footprint that runs off the grid leaves every tint unchanged, so the last valid highlight
    /// stays on screen.
    /// </summary>
    public void HightLightCell(ItemProperties.BlockSize blockSize, int row, int col)
    {
        if (blockSize.y + row <= rows)
        {
            if (blockSize.x + col <= cols)
            {
                // All cells are reset to white first so that only the current footprint is tinted.
                for (int x = 0; x < rows; x++)
                {
                    for (int y = 0; y < cols; y++)
                    {
                        inventoryCells[x, y].cell.GetComponent<Image>().color = Color.white;
                    }
                }
                for (int i = row; i < blockSize.y + row; i++)
                {
                    for (int j = col; j < blockSize.x + col; j++)
                    {
                        // Occupied cells stay white, so gaps in the tint show which covered cells
                        // are blocked.
                        if(!inventoryCells[i,j].isOccupied)
                            inventoryCells[i, j].cell.GetComponent<Image>().color = cellHighLight;
                        else
                            inventoryCells[i, j].cell.GetComponent<Image>().color = Color.white;
                    }
                }
            }
        }
    }
    #endregion
    #region AssignItem and Unassign
    /// <summary>
    /// Creates the icon from item.itemUI under the canvas root and sizes it to one cell. It is
    /// positioned with the layout formula: col 2, row 1, 65-unit cells, padding 5 and margin 10
    /// give local (155, -85), which TransformPoint turns into a world position.
    /// </summary>
    void AssignItemBlock(ItemProperties item, int row, int col)
    {
        float cellWidth = inventoryCells[row, col].cell.GetComponent<RectTransform>().sizeDelta.x;
        float cellHeight = inventoryCells[row, col].cell.GetComponent<RectTransform>().sizeDelta.y;
        GameObject iconObject = Instantiate(item.itemUI, Vector3.zero, Quaternion.identity, transform.root);
        iconObject.GetComponent<RectTransform>().sizeDelta = new Vector2(cellWidth, cellHeight);
        float x = col * cellWidth + ((col + 1) * paddingX) + marginX ;
        float y = -row * cellHeight - ((row + 1) * paddingY) - marginY;
        iconObject.GetComponent<RectTransform>().position = GetComponent<RectTransform>().TransformPoint(new Vector3(x, y, 0.0f));

        ItemSlotInfo slotInfo = iconObject.GetComponent<ItemSlotInfo>();
        slotInfo.item = item;
        slotInfo.x = col;
        slotInfo.y = row;

        //Assign Stack Amount Number
        iconObject.transform.Find("Stack").GetComponent<InventoryCellAmount>().IncrementStack();

        // Every covered cell gets the same firstCell, item and icon, so a lookup from any cell
        // reaches the block's owner. The icon is reparented to the top-left cell, and SetParent
        // keeps world position by default, so the placement above stays.
        for(int i = row; i < item.blockSize.y + row; i++)
        {
            for(int j = col; j < item.blockSize.x + col; j++)
            {
                inventoryCells[i, j].firstCell = inventoryCells[row, col].cell;
                inventoryCells[i, j].item = item;
                inventoryCells[i, j].itemUIObj = iconObject;
                inventoryCells[i, j].isOccupied = true;
                inventoryCells[i, j].cell.GetComponent<ItemSlotInfo>().itemUI = iconObject;
                inventoryCells[i, j].cell.GetComponent<ItemSlotInfo>().item = item;
                inventoryCells[i, j].itemUIObj.transform.SetParent(inventoryCells[row, col].cell.transform);
            }
        }
    }

    /// <summary>
    /// Places an icon that already exists, such as one being dragged, in the same way; its stack
    /// counter is left unchanged.
    /// </summary>
    public void AssignItemBlock(GameObject itemUIObj, ItemProperties item, int row, int col)
    {
        float cellWidth = inventoryCells[row, col].cell.GetComponent<RectTransform>().sizeDelta.x;
        float cellHeight = inventoryCells[row, col].cell.GetComponent<RectTransform>().sizeDelta.y;
        float x = col * cellWidth + ((col + 1) * paddingX) + marginX;
        float y = -row * cellHeight - ((row + 1) * paddingY) - marginY;
        itemUIObj.GetComponent<RectTransform>().sizeDelta = new Vector2(cellWidth, cellHeight);
        itemUIObj.GetComponent<RectTransform>().position = GetComponent<RectTransform>().TransformPoint(new Vector3(x, y, 0.0f));

        ItemSlotInfo slotInfo = itemUIObj.GetComponent<ItemSlotInfo>();
        slotInfo.item = item;
        slotInfo.x = col;
        slotInfo.y = row;

        for (int i = row; i < item.blockSize.y + row; i++)
        {
            for (int j = col; j < item.blockSize.x + col; j++)
            {
                inventoryCells[i, j].firstCell = inventoryCells[row, col].cell;
                inventoryCells[i, j].item = item;
                inventoryCells[i, j].itemUIObj = itemUIObj;
                inventoryCells[i, j].isOccupied = true;
                inventoryCells[i, j].cell.GetComponent<ItemSlotInfo>().itemUI = itemUIObj;
                inventoryCells[i, j].cell.GetComponent<ItemSlotInfo>().item = item;
                inventoryCells[i, j].itemUIObj.transform.SetParent(inventoryCells[row, col].cell.transform);
            }
        }
    }

    /// <summary>
    /// Adds one to the stack of the icon already at (row, col), so that cell must hold an icon. The
    /// covered cells are rewritten to point to it, but the cells' ItemSlotInfo is left unchanged.
    /// </summary>
    public void AssignItemBlockStack(ItemProperties item, int row, int col)
    {
        //Assign Stack Amount Number
        inventoryCells[row, col].itemUIObj.transform.Find("Stack").GetComponent<InventoryCellAmount>().IncrementStack();

        for (int i = row; i < item.blockSize.y + row; i++)
        {
            for (int j = col; j < item.blockSize.x + col; j++)
            {
                inventoryCells[i, j].firstCell = inventoryCells[row, col].cell;
                inventoryCells[i, j].item = item;
                inventoryCells[i, j].itemUIObj = inventoryCells[row, col].itemUIObj;
                inventoryCells[i, j].isOccupied = true;

                //Don't put up a duplicate... the ItemSlot data is the same.
                inventoryCells[i, j].itemUIObj.transform.SetParent(inventoryCells[row, col].cell.transform);
            }
        }
    }

    /// <summary>
    /// Same as the one-item overload but adds amount, as when part of a dragged stack is dropped
    /// onto this one.
    /// </summary>
    public void AssignItemBlockStack(ItemProperties item, int row, int col, int amount)
    {//assign item block stack with amount of stack entered
        inventoryCells[row, col].itemUIObj.transform.Find("Stack").GetComponent<InventoryCellAmount>().IncrementStack(amount);

        for (int i = row; i < item.blockSize.y + row; i++)
        {
            for (int j = col; j < item.blockSize.x + col; j++)
            {
                inventoryCells[i, j].firstCell = inventoryCells[row, col].cell;
                inventoryCells[i, j].item = item;
                inventoryCells[i, j].itemUIObj = inventoryCells[row, col].itemUIObj;
                inventoryCells[i, j].isOccupied = true;

                //Don't put up a duplicate... the ItemSlot data is the same.
                inventoryCells[i, j].itemUIObj.transform.SetParent(inventoryCells[row, col].cell.transform);
            }
        }
    }

    /// <summary>
    /// Frees every cell of the block and hands back the icon, moved to the canvas root and resized
    /// to its own stored size; callers are expected to pass the top-left cell.
    /// </summary>
    public GameObject UnassignItemBlock(ItemProperties item, int row, int col)
    {
        // All covered cells share one icon, so ptr ends as that icon if any covered cell had one.
        GameObject ptr = null;
        for (int i = row; i < item.blockSize.y + row; i++)
        {
            for (int j = col; j < item.blockSize.x + col; j++)
            { 
                if (inventoryCells[i, j].itemUIObj != null)
                    ptr = inventoryCells[i, j].itemUIObj;
                inventoryCells[i, j].firstCell = null;
                inventoryCells[i, j].item = null;
                inventoryCells[i, j].itemUIObj = null;
                inventoryCells[i, j].isOccupied = false;
                inventoryCells[i, j].cell.GetComponent<ItemSlotInfo>().itemUI = null;
                inventoryCells[i, j].cell.GetComponent<ItemSlotInfo>().item = null;
            }
        }
        // Returns null when no covered cell had an icon; otherwise the icon goes back under the
        // canvas root at the size stored in its ItemSlotInfo.
        if (ptr != null)
        {
            ptr.transform.SetParent(transform.root);
            ItemSlotInfo slotInfo = ptr.GetComponent<ItemSlotInfo>();
            ptr.GetComponent<RectTransform>().sizeDelta = new Vector2(slotInfo.sizeX, slotInfo.sizeY);
            return ptr;
        }

        return null;
    }

    //Unassign an amount from stack
    public GameObject UnassignItemBlockStack(ItemProperties item, int row, int col, int amount)
    {
        // A stack of 3 with amount 2 leaves 1 and returns null. When the icon holds one item at
        // the check, every covered cell is freed and the icon is returned.
        GameObject ptr = null;
        for (int i = row; i < item.blockSize.y + row; i++)
        {
            for (int j = col; j < item.blockSize.x + col; j++)
            {
                // The same icon is shared by every covered cell: a stack above one loses the
                // amount once, and the last one frees every covered cell.
                if (inventoryCells[i, j].itemUIObj != null && !inventoryCells[i, j].itemUIObj.transform.GetChild(1).GetComponent<InventoryCellAmount>().IsSingle())   //stack number is not one
                {
                    // The counter is taken as child 1 of the icon rather than by the name "Stack",
                    // so the counter object must stay the icon's second child.
                    inventoryCells[i, j].itemUIObj.transform.GetChild(1).GetComponent<InventoryCellAmount>().DecrementStack(amount);
                    return null;
                }
                else //stack number is one
                {
                    if (inventoryCells[i, j].itemUIObj != null)
                        ptr = inventoryCells[i, j].itemUIObj;

                    inventoryCells[i, j].firstCell = null;
                    inventoryCells[i, j].item = null;
                    inventoryCells[i, j].itemUIObj = null;
                    inventoryCells[i, j].isOccupied = false;
                    inventoryCells[i, j].cell.GetComponent<ItemSlotInfo>().itemUI = null;
                    inventoryCells[i, j].cell.GetComponent<ItemSlotInfo>().item = null;
                }
            }
        }
        if (ptr != null)
        {
            ptr.transform.SetParent(transform.root);
            ItemSlotInfo slotInfo = ptr.GetComponent<ItemSlotInfo>();
            ptr.GetComponent<RectTransform>().sizeDelta = new Vector2(slotInfo.sizeX, slotInfo.sizeY);
            return ptr;
        }
        return null;
    }

    //Unassign a single amount from stack
    public GameObject UnassignItemBlockStack(ItemProperties item, int row, int col)
    {
        // Works like the overload above with a decrement of one: a stack of 2 becomes 1 and null
        // is returned, while a stack of 1 frees every covered cell and returns the icon.
        GameObject ptr = null;
        for (int i = row; i < item.blockSize.y + row; i++)
        {
            for (int j = col; j < item.blockSize.x + col; j++)
            {
                if (inventoryCells[i, j].itemUIObj != null && !inventoryCells[i, j].itemUIObj.transform.GetChild(1).GetComponent<InventoryCellAmount>().IsSingle())   //stack number is not one
                {
                    inventoryCells[i, j].itemUIObj.transform.GetChild(1).GetComponent<InventoryCellAmount>().DecrementStack();
                    return null;
                }
                else //stack number is one
                {
                    if (inventoryCells[i, j].itemUIObj != null)
                        ptr = inventoryCells[i, j].itemUIObj;

                    inventoryCells[i, j].firstCell = null;
                    inventoryCells[i, j].item = null;
                    inventoryCells[i, j].itemUIObj = null;
                    inventoryCells[i, j].isOccupied = false;
                    inventoryCells[i, j].cell.GetComponent<ItemSlotInfo>().itemUI = null;
                    inventoryCells[i, j].cell.GetComponent<ItemSlotInfo>().item = null;
                }
            }
        }
        if (ptr != null)
        {
            ptr.transform.SetParent(transform.root);
            ItemSlotInfo slotInfo = ptr.GetComponent<ItemSlotInfo>();
            ptr.GetComponent<RectTransform>().sizeDelta = new Vector2(slotInfo.sizeX, slotInfo.sizeY);
            return ptr;
        }
        return null;
    }

    /// <summary>
    /// Returns the first occupied cell under the block in row-major order, or null. It does no
    /// bounds check, so callers check the footprint first, as ItemIconClick does with
    /// CheckReplacementBlock.
    /// </summary>
    public InventoryCell GetUnderneathCell(ItemProperties.BlockSize blockSize, int row, int col)
    {
        for (int i = row; i < blockSize.y + row; i++)
        {
            for (int j = col; j < blockSize.x + col; j++)
            {
                if(inventoryCells[i, j].isOccupied)
                    return inventoryCells[i, j];
            }
        }
        return null;
    }
    #endregion
    /// <summary>
    /// Compares icon references across every cell; true if any cell points to this icon.
    /// </summary>
    public bool IsItemExist(GameObject itemUI)
    {
        for(int x = 0; x < rows; x++)
        {
            for(int y = 0; y < cols; y++)
            {
                if (inventoryCells[x, y].itemUIObj == itemUI)
                    return true;
            }
        }
        return false;
    }
    /// <summary>
    /// The coroutine is started on this panel rather than on the icon, so it keeps running after
    /// UseItemUIEvent removes the icon right after this call.
    /// </summary>
    public void ExecuteCoroutine(ItemSlotInfo slotInfo)
    {
        slotInfo.itemUI.GetComponent<ConsumableExecute>().ExecuteItem();
        StartCoroutine(slotInfo.itemUI.GetComponent<ConsumableExecute>().ExecuteCoroutine());
    }

    /// <summary>
    /// Cell (x, y) takes child index x*cols + y, so the panel's children must be ordered row by
    /// row: with cols 5, row 1 column 2 is child 7.
    /// </summary>
    public void Initialize()
    {
        inventoryCells = new InventoryCell[rows, cols];
        inventories = new List<InventoryCell>();

        int index = 0;
        for (int x = 0; x < rows; x++)
        {
            for (int y = 0; y < cols; y++)
            {
                inventoryCells[x, y] = new InventoryCell
                {
                    cell = transform.GetChild(index).gameObject,
                    firstCell = null,
                    item = null,
                    itemUIObj = null,
                    row = x,
                    col = y,
                    isOccupied = false
                };

                //Initialze Slot Info
                ItemSlotInfo slotInfo = transform.GetChild(index).GetComponent<ItemSlotInfo>();
                // The slot stores the column in x and the row in y, the order the rest of the code
                // reads them back in.
                slotInfo.x = y;
                slotInfo.y = x;
                slotInfo.item = null;

                index++;
            }
        }
    }
}
