/*
 * Shows combined damage every frame, with the weapon bonus from the EquipmentControl reference
 * appended in bonusAmountColor.
 */
using UnityEngine;

public class DisplayDamageStat : DisplayStat
{
    public CharacterProperties stat;
    public EquipmentControl weaponDmg;

    void Start()
    {
        
    }

    void Update()
    {
        UpdateText();
    }

    public override void UpdateText()
    {
        text.SetText("DAMAGE: " + stat.GetCurrentCombineDmg().ToString() + "<color=#" + ColorUtility.ToHtmlStringRGB(bonusAmountColor) + ">(+" + weaponDmg.GetBonusWeaponDmg() + ")");
    }
}
