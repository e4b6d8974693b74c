/*
 * Holds the stats for a ring or necklace as a ScriptableObject asset. It adds a side, damage
 * entries, armor, vitality, crit values and elemental resistances to the shared item fields.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Accessory_Properties", menuName = "ItemProperties/Accessory")]
public class AccessoryProperties : ItemProperties
{
    public enum RingSide
    {
        Left,
        Right
    }

    public AccessoryType accessoryType;
    public RingSide ringSide;
    public List<WeaponProperties.DmgForEachType> damageList;
    public int armor;
    public int vit;
    public int critChance;
    public int critDmg;
    public List<CharacterProperties.Resistence> elementalResList;
}
