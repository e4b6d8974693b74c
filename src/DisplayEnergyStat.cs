/*
 * Rewrites the text every frame with the maximum value of the Energy bar.
 */
using UnityEngine;

public class DisplayEnergyStat : DisplayStat
{
    public Energy barInfo;

    void Start()
    {
        
    }

    void Update()
    {
        UpdateText();
    }

    public override void UpdateText()
    {
        text.SetText("MAX ENERGY: " + barInfo.MaxValue.ToString());
    }
}
