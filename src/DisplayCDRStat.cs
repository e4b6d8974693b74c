/*
 * Rewrites the text every frame with the character's cooldown reduction as a percentage.
 */
using UnityEngine;

public class DisplayCDRStat : DisplayStat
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
        text.SetText("CDR: " + stat.CooldownReduction.ToString() + "%");
    }
}
