/*
 * Rewrites the text every frame with the character's dex value.
 */
using UnityEngine;

public class DisplayDexStat : DisplayStat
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
        text.SetText("DEXTERITY: " + stat.dex.ToString());
    }
}
