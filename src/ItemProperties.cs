/*
 * Base ScriptableObject for item assets. It holds shared fields such as name, description, level,
 * drop rate, pricing flags and block size. It also declares the enums that subclasses use for
 * item, consumable, weapon, armor, gem and accessory kinds, and for damage elements.
 */
using UnityEngine;

public class ItemProperties : ScriptableObject
{
    public enum ItemType
    {
        Consumable,
        Weapon,
        Armor,
        Gem,
        QuestItem,
        Accessory,
    }

    public enum ConsumableType
    {
        HP,
        Energy,
        Strength
    }

    public enum WeaponType
    {
        OneHandedSword,
        TwoHandedSword,
        OneHandedHammer,
        TwoHandedHammer,
        Mace,
        Staff,
        Wand,
        Dagger,
        Knuckle,
        Orb,
        Bow,
        HandBow,
        CrossBow,
        HandCrossBow,
        Body
    }

    public enum ArmorType
    {
        Torso,
        Shoulder,
        Belt,
        Trouser,
        Boot,
        Hand,
        Bracer,
        Head,
        Shield,
    }

    public enum GemType
    {
        Diamond,
        Amethyst,
        Topaz,
        Sapphire,
        Ruby,
        Emerald
    }

    public enum GemLevel
    {
        Chipped,
        Flawed,
        Normal,
        Flawless,
        Radiant,
        Square,
        FlawlessSquare,
        RadiantSquare,
        Round,
        FlawlessRound,
        RaidantRound
    }

    public enum AccessoryType
    {
        Ring,
        Necklace,
    }

    /// <summary>
    /// ElementType is the key in WeaponProperties.DmgForEachType, which both weapon and accessory
    /// damage lists use.
    /// </summary>
    public enum ElementType 
    {
        Cold,
        Dark,
        Fire,
        Holy,
        Lightning,
        Physical,
        Poison,
    }

    /// <summary>
    /// BlockSize is Serializable so that the x and y of blockSize appear and save in the inspector.
    /// </summary>
    [System.Serializable]
    public struct BlockSize
    {
        public int x;
        public int y;
    }
    public ItemType itemType;
    public string itemName;
    public string itemDescription;
    public int itemLv;
    public float dropRate;
    public bool isSaleable;
    public bool isBuyable;
    public int price;
    public int salePrice;

    public BlockSize blockSize;

    public GameObject itemObj;
    public GameObject itemUI;
    public GameObject itemUsableObj;
    public GameObject audioClip;

}
