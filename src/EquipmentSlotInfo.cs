/*
 * Describes one equipment slot: the kind of item it is for, the item currently in it, its UI
 * object and its size.
 */
using UnityEngine;

public class EquipmentSlotInfo : MonoBehaviour
{
    public ItemProperties.ItemType itemType;
    public ItemProperties.ArmorType armorType;
    public ItemProperties.AccessoryType accessoryType;
    public WeaponProperties.WeaponSide weaponSide;
    public AccessoryProperties.RingSide ringSide;

    public ItemProperties item;
    public GameObject itemUI;
    public float sizeX, sizeY;
}
