/*
 * Rewrites the text every frame with the dodge chance from the character as a percentage.
 */
using UnityEngine;

public class DisplayDodgeChanceStat : DisplayStat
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
        text.SetText("DODGE CHANCE: " + stat.GetDodgeChance().ToString() + "%");
    }
}
