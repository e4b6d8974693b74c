/*
 * Shows critical damage every frame, with its gain over baseCritDmg appended in bonusAmountColor.
 */
using UnityEngine;

public class DisplayCritDmg : DisplayStat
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
        text.SetText("CRITICAL DAMAGE: " + stat.CritDmg.ToString() + "% <color=#" + ColorUtility.ToHtmlStringRGB(bonusAmountColor) + "> (+" + (stat.CritDmg - stat.baseCritDmg) + "%)");
    }
}
