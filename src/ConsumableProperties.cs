/*
 * Asset data for a consumable: its kind and the amount that effect scripts read as regenAmount.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Consumable_Properties", menuName = "ItemProperties/Consumable")]
public class ConsumableProperties : ItemProperties
{
    public ConsumableType consumableType;
    public float regenAmount;
}
