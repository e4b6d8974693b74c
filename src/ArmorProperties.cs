/*
 * Armor asset data that adds a slot type, armor, vitality and elemental resistances to the shared
 * item fields.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Armor_Properties", menuName = "ItemProperties/Armor")]
public class ArmorProperties : ItemProperties
{
    public ArmorType armorType;
    public int armor;
    public int vit;
    public List<CharacterProperties.Resistence> elementalResList;
}
