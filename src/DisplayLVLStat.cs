/*
 * Rewrites the text every frame with the character's current level.
 */
using UnityEngine;

public class DisplayLVLStat : DisplayStat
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
        text.SetText("LEVEL: " + stat.CurrentLevel.ToString());
    }
}
