/*
 * Shows armor every frame, with the part above strength in bonusAmountColor.
 */
using UnityEngine;

public class DisplayArmorStat : DisplayStat
{
    public CharacterProperties stat;

    void Start()
    {
        
    }

    void Update()
    {
        UpdateText();
    }

    public override void UpdateText()
    {
        // The bonus is total armor minus str, so armor 30 with str 20 shows "(+10)".
        int bonusAmount = stat.GetArmor() - stat.str;
        text.SetText("ARMOR: " + stat.GetArmor().ToString() + "<color=#" + ColorUtility.ToHtmlStringRGB(bonusAmountColor) + "> (+" + bonusAmount + ")");
    }
}
