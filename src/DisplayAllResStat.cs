/*
 * Rewrites the text every frame with the character's all-resistance value as a percentage.
 */
using UnityEngine;

public class DisplayAllResStat : DisplayStat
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
        text.SetText("ALL RESISTANCES: " + stat.GetAllResistance().ToString() + "%");
    }
}
