/*
 * Weapon asset data: its kind, a Left or Right side, a per-element damage list and a
 * weaponPSIndex.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Weapon_Properties", menuName = "ItemProperties/Weapon")]
public class WeaponProperties : ItemProperties
{
    public enum WeaponSide
    {
        Left,
        Right
    }
    /// <summary>
    /// Each DmgForEachType pairs an element with a damage amount, and a weapon can list several.
    /// </summary>
    [System.Serializable]
    public struct DmgForEachType
    {
        public ElementType type;
        public float damage;
    }

    public WeaponType weaponType;
    public WeaponSide weaponSide;
    public List<DmgForEachType> damageList;
    public int weaponPSIndex;
}
