/*
 * Rewrites the text every frame with the character's str value.
 */
using UnityEngine;

public class DisplayStrStat : DisplayStat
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
        text.SetText("STRENGTH: " + stat.str.ToString());
    }
}
