/*
 * Shows the Health bar's maximum every frame, with the bonus HP from the character appended in
 * bonusAmountColor.
 */
using UnityEngine;

public class DisplayHPStat : DisplayStat
{
    public CharacterProperties stat;
    public Health barInfo;

    void Start()
    {
        
    }

    void Update()
    {
        UpdateText();
    }

    public override void UpdateText()
    {
        text.SetText("MAX HP: " + barInfo.MaxValue.ToString() + "<color=#" + ColorUtility.ToHtmlStringRGB(bonusAmountColor) + "> (+" + stat.GetBonusHP() + ")");
    }
}
