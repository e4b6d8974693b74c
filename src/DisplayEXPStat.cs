/*
 * Shows each frame how much experience remains, NextEXP minus the Exp bar's current value, so 100
 * and 40 give 60.
 */
using UnityEngine;

public class DisplayEXPStat : DisplayStat
{
    public CharacterProperties stat;
    public Exp exp;

    void Start()
    {
        
    }

    void Update()
    {
        UpdateText();
    }

    public override void UpdateText()
    {
        text.SetText("EXP TO NEXT LEVEL: " + (stat.NextEXP - exp.CurrentValue));
    }
}
