/*
 * Shows critical chance every frame, with its gain over baseCritChance in bonusAmountColor, so 15
 * against a base of 5 shows "(+10%)".
 */
using UnityEngine;

public class DisplayCritChanceStat : DisplayStat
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
        text.SetText("CRITICAL CHANCE: " + stat.CritChance.ToString() + "% <color=#" + ColorUtility.ToHtmlStringRGB(bonusAmountColor) + "> (+" + (stat.CritChance - stat.baseCritChance) + "%)");
    }
}
