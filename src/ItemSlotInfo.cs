/*
 * Holds a cell's or icon's column (x), row (y), item and icon, plus the icon's size outside a
 * grid.
 */
using UnityEngine;

public class ItemSlotInfo : MonoBehaviour
{
    public int x;
    public int y;
    public ItemProperties item;
    public GameObject itemUI;

    public float sizeX;
    public float sizeY;

    private void Start()
    {
        sizeX = sizeY = 65.0f;
    }
}
