/*
 * Keeps a character's stats and weapon slots in step with what it equips. Weapons are stored as
 * the itemProperties of ItemContainer components on the rightWeapon and leftWeapon transforms, and
 * each slot's children are particle effects switched on by index. Armor and accessories instead
 * add their values straight onto CharacterProperties. These stat changes are incremental, not
 * recomputed, so each AddEquipment must be undone by a RemoveEquipment with the same item. When
 * both weapon slots end up empty, the default weapon goes back into the right slot, and
 * GetBonusWeaponDmg treats that state as giving no bonus.
 */
using System.Collections.Generic;
using UnityEngine;

public class EquipmentControl : MonoBehaviour
{
    public WeaponProperties defaultWeapon;
    public Transform rightHand;
    public Transform leftHand;
    public Transform rightWeapon;
    public Transform leftWeapon;
    public Transform head;
    public Transform torso;
    public Transform shoulder;
    public Transform trouser;
    public Transform boot;
    public Transform leftRing;
    public Transform rightRing;
    public Transform necklace;

    CharacterProperties stat;
    List<Transform> equipments;

    /// <summary>
    /// Running total of vit added by equipped armor and accessories, kept apart from stat.vit so
    /// BonusVit can report the equipment share alone.
    /// </summary>
    int bonusVit;

    // Use this for initialization
    void Awake()
    {
        stat = GetComponent<CharacterProperties>();
    }

    /// <summary>
    /// Concatenates the damage entries of the weapons in both slots, right hand first, without
    /// merging entries of the same type. A slot adds nothing if its transform is unassigned, its
    /// container is empty or its item is not a Weapon. So a 2-entry right weapon and a 1-entry left
    /// weapon give 3 entries, and no weapons give an empty list.
    /// </summary>
    public List<WeaponProperties.DmgForEachType> GetCombineDamageList()
    {
        List<WeaponProperties.DmgForEachType> combineDamageList = new List<WeaponProperties.DmgForEachType>();

        ItemProperties rightItem = null;
        ItemProperties leftItem = null;

        if (rightWeapon != null)
            rightItem = rightWeapon.GetComponent<ItemContainer>().itemProperties;

        if (leftWeapon != null)
            leftItem = leftWeapon.GetComponent<ItemContainer>().itemProperties;

        //Add damage type of weapon(s) (if this weapon is Melee or Ranged weapon)
        if (rightItem != null && rightItem.itemType == ItemProperties.ItemType.Weapon)
            combineDamageList.AddRange((rightItem as WeaponProperties).damageList);

        if (leftItem != null && leftItem.itemType == ItemProperties.ItemType.Weapon)
            combineDamageList.AddRange((leftItem as WeaponProperties).damageList);

        return combineDamageList;
    }

    public void AddEquipment(ItemProperties itemProperties)
    {
        switch (itemProperties.itemType)
        {
            case ItemProperties.ItemType.Weapon:
                WeaponProperties newWeapon = itemProperties as WeaponProperties;

                // Both slots are read before either changes so the opposite slot can be checked
                // for the default weapon; unlike GetCombineDamageList, both slot transforms must
                // be assigned here.
                ItemProperties currentRightWeapon = rightWeapon.GetComponent<ItemContainer>().itemProperties;
                ItemProperties currentLeftWeapon = leftWeapon.GetComponent<ItemContainer>().itemProperties;

                // The side comes from the new weapon's weaponSide. A right weapon overwrites the
                // right slot and clears the left only when it holds the default weapon. A left
                // weapon mirrors this, which is how the default weapon that RemoveEquipment puts
                // on the right gets dropped.
                if (newWeapon.weaponSide == WeaponProperties.WeaponSide.Right)
                {
                    //if slot weapon contain default weapon then remove it
                    SetWeaponPS(rightWeapon, newWeapon.weaponPSIndex);
                    if (currentLeftWeapon == defaultWeapon)
                        currentLeftWeapon = null;

                    currentRightWeapon = newWeapon;
                }
                else
                {
                    //if slot weapon contain default weapon then remove it
                    SetWeaponPS(leftWeapon, newWeapon.weaponPSIndex);
                    if (currentRightWeapon == defaultWeapon)
                        currentRightWeapon = null;

                    currentLeftWeapon = newWeapon;
                }

                //store weapon
                rightWeapon.GetComponent<ItemContainer>().itemProperties = currentRightWeapon;
                leftWeapon.GetComponent<ItemContainer>().itemProperties = currentLeftWeapon;
                break;

            // Armor adds armor, resistances and vit, and accessories add those plus crit chance
            // and crit damage; the matching cases in RemoveEquipment subtract the same set.
            case ItemProperties.ItemType.Armor:
                ArmorProperties armor = itemProperties as ArmorProperties;
                AddArmor(armor);
                AddResistance(armor);
                AddVit(armor);
                break;

            case ItemProperties.ItemType.Accessory:
                AccessoryProperties accessory = itemProperties as AccessoryProperties;
                AddArmor(accessory);
                AddResistance(accessory);
                AddVit(accessory);
                AddCritChance(accessory);
                AddCritDmg(accessory);
                break;
        }
    }

    /// <summary>
    /// A null item is ignored. A weapon is taken off the side named by its weaponSide; the slots
    /// are not searched for that item.
    /// </summary>
    public void RemoveEquipment(ItemProperties pointItemProperties)
    {
        if (pointItemProperties != null)
        {
            switch (pointItemProperties.itemType)
            {
                case ItemProperties.ItemType.Weapon:
                    WeaponProperties removeWeapon = pointItemProperties as WeaponProperties;

                    ItemProperties currentRightWeapon = rightWeapon.GetComponent<ItemContainer>().itemProperties;
                    ItemProperties currentLeftWeapon = leftWeapon.GetComponent<ItemContainer>().itemProperties;

                    // The removed weapon's effect goes out with it.
                    if (removeWeapon.weaponSide == WeaponProperties.WeaponSide.Right)
                    {
                        currentRightWeapon = null;
                        rightWeapon.GetChild(removeWeapon.weaponPSIndex).gameObject.SetActive(false);
                    }
                    else
                    {
                        leftWeapon.GetChild(removeWeapon.weaponPSIndex).gameObject.SetActive(false);
                        currentLeftWeapon = null;
                    }

                    //if remove all weapon (no weapon) then equip default weapon, with its effect
                    if (currentRightWeapon == null && currentLeftWeapon == null)
                    {
                        // The default weapon always returns to the right slot: removing the only
                        // right weapon while the left is empty sets the right slot to
                        // defaultWeapon and activates its effect child at
                        // defaultWeapon.weaponPSIndex.
                        currentRightWeapon = defaultWeapon;
                        SetWeaponPS(rightWeapon, defaultWeapon.weaponPSIndex);
                    }

                    //store weapon
                    rightWeapon.GetComponent<ItemContainer>().itemProperties = currentRightWeapon;
                    leftWeapon.GetComponent<ItemContainer>().itemProperties = currentLeftWeapon;
                    break;

                case ItemProperties.ItemType.Armor:
                    ArmorProperties armor = pointItemProperties as ArmorProperties;
                    // The as cast gives null when an item typed as Armor is not an
                    // ArmorProperties, and then no stat changes.
                    if (armor != null)
                    {
                        RemoveArmor(armor);
                        RemoveResistance(armor);
                        RemoveVit(armor);
                    }
                    break;

                case ItemProperties.ItemType.Accessory:
                    AccessoryProperties accessory = pointItemProperties as AccessoryProperties;
                    if (accessory != null)
                    {
                        RemoveArmor(accessory);
                        RemoveResistance(accessory);
                        RemoveVit(accessory);
                        RemoveCritChance(accessory);
                        RemoveCritDmg(accessory);
                    }
                    break;
            }
        }
    }

    //deactive all object in weapon, then active specific index particle
    void SetWeaponPS(Transform weapon, int index)
    {
        // index must be below the slot's child count, or GetChild throws after every effect has
        // already been switched off.
        for (int i = 0; i < weapon.childCount; i++)
            weapon.GetChild(i).gameObject.SetActive(false);

        weapon.GetChild(index).gameObject.SetActive(true);
    }

    /// <summary>
    /// The add and remove helpers switch on itemType so one helper serves both armor and
    /// accessories; other item types leave the stats unchanged.
    /// </summary>
    void RemoveArmor(ItemProperties item)
    {
        switch (item.itemType)
        {
            case ItemProperties.ItemType.Armor:
                stat.Armor -= (item as ArmorProperties).armor;
                break;

            case ItemProperties.ItemType.Accessory:
                stat.Armor -= (item as AccessoryProperties).armor;
                break;
        }
    }

    void RemoveResistance(ItemProperties item)
    {
        switch (item.itemType)
        {
            case ItemProperties.ItemType.Armor:
                (item as ArmorProperties).elementalResList.ForEach(itemRes =>
                {
                    // Each of the item's resistances is matched to the character's entry with the
                    // same resType, and its percent is subtracted, so 25 minus 10 leaves 15. Every
                    // resType on the item must already be in stat.ElementalResList, since Find
                    // returns null when nothing matches.
                    stat.ElementalResList.Find(res => res.resType == itemRes.resType).percent -= itemRes.percent;
                });
                break;

            case ItemProperties.ItemType.Accessory:
                (item as AccessoryProperties).elementalResList.ForEach(itemRes =>
                {
                    stat.ElementalResList.Find(res => res.resType == itemRes.resType).percent -= itemRes.percent;
                });
                break;
        }
    }

    void AddArmor(ItemProperties item)
    {
        switch (item.itemType)
        {
            case ItemProperties.ItemType.Armor:
                stat.Armor += (item as ArmorProperties).armor;
                break;

            case ItemProperties.ItemType.Accessory:
                stat.Armor += (item as AccessoryProperties).armor;
                break;
        }
    }

    void AddResistance(ItemProperties item)
    {
        switch (item.itemType)
        {
            case ItemProperties.ItemType.Armor:
                (item as ArmorProperties).elementalResList.ForEach(itemRes =>
                {
                    stat.ElementalResList.Find(res => res.resType == itemRes.resType).percent += itemRes.percent;
                });
                break;

            case ItemProperties.ItemType.Accessory:
                (item as AccessoryProperties).elementalResList.ForEach(itemRes =>
                {
                    stat.ElementalResList.Find(res => res.resType == itemRes.resType).percent += itemRes.percent;
                });
                break;
        }
    }

    /// <summary>
    /// Vit goes onto both stat.vit and bonusVit: equipping items with vit 3 and 5 makes BonusVit 8,
    /// and removing the vit-3 item drops it to 5.
    /// </summary>
    void AddVit(ItemProperties item)
    {
        switch (item.itemType)
        {
            case ItemProperties.ItemType.Armor:
                stat.vit += (item as ArmorProperties).vit;
                bonusVit += (item as ArmorProperties).vit;
                break;

            case ItemProperties.ItemType.Accessory:
                stat.vit += (item as AccessoryProperties).vit;
                bonusVit += (item as AccessoryProperties).vit;
                break;
        }
    }

    void RemoveVit(ItemProperties item)
    {
        switch (item.itemType)
        {
            case ItemProperties.ItemType.Armor:
                stat.vit -= (item as ArmorProperties).vit;
                bonusVit -= (item as ArmorProperties).vit;
                break;

            case ItemProperties.ItemType.Accessory:
                stat.vit -= (item as AccessoryProperties).vit;
                bonusVit -= (item as AccessoryProperties).vit;
                break;
        }
    }

    /// <summary>
    /// Only accessories carry crit chance; armor passes through with no change, as in the crit
    /// damage helpers below.
    /// </summary>
    void AddCritChance(ItemProperties item)
    {
        switch (item.itemType)
        {
            case ItemProperties.ItemType.Accessory:
                stat.CritChance += (item as AccessoryProperties).critChance;
                break;
        }
    }

    void RemoveCritChance(ItemProperties item)
    {
        switch (item.itemType)
        {
            case ItemProperties.ItemType.Accessory:
                stat.CritChance -= (item as AccessoryProperties).critChance;
                break;
        }
    }

    void AddCritDmg(ItemProperties item)
    {
        switch (item.itemType)
        {
            case ItemProperties.ItemType.Accessory:
                stat.CritDmg += (item as AccessoryProperties).critDmg;
                break;
        }
    }

    void RemoveCritDmg(ItemProperties item)
    {
        switch (item.itemType)
        {
            case ItemProperties.ItemType.Accessory:
                stat.CritDmg -= (item as AccessoryProperties).critDmg;
                break;
        }
    }

    //get weapon bonus dmg when equipment(not default) is equip,2 handed weapon add 2 weapon dmg; 1 handed weapon add 1 dmg
    //return highest bonus weapon dmg
    public float GetBonusWeaponDmg()
    {
        // Returns 0 whenever either slot holds the default weapon. Otherwise it takes the right
        // weapon's highest damage entry and adds the left weapon's highest. A right weapon with
        // damages 4 and 9 plus a left weapon with 6 gives 15.
        List<float> dmgList = new List<float>();

        // The as cast gives null for an empty slot or a non-weapon item, and a null side adds
        // nothing.
        WeaponProperties rightWeaponProperty = rightWeapon.GetComponent<ItemContainer>().itemProperties as WeaponProperties;
        WeaponProperties leftWeaponProperty = leftWeapon.GetComponent<ItemContainer>().itemProperties as WeaponProperties;

        if (rightWeaponProperty == defaultWeapon || leftWeaponProperty == defaultWeapon)
            return 0;

        else
        {
            float maxWeaponDmg = 0;
            dmgList = new List<float>();

            if (rightWeaponProperty != null)
            {
                rightWeaponProperty.damageList.ForEach(item => dmgList.Add(item.damage));
                maxWeaponDmg = Mathf.Max(dmgList.ToArray());
            }

            // Clearing the list makes the left maximum cover only the left weapon's own entries.
            dmgList.Clear();
            if (leftWeaponProperty != null)
            {
                leftWeaponProperty.damageList.ForEach(item => dmgList.Add(item.damage));
                maxWeaponDmg += Mathf.Max(dmgList.ToArray());
            }

            return maxWeaponDmg;
        }
    }

    public int BonusVit { get { return bonusVit; } }
}
