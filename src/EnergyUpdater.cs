using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows energy on the slider every frame as "current/max" with at most one decimal.
/// </summary>
public class EnergyUpdater : BarUpdater
{
    public Energy barInfo;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        UpdateSlider();
    }

    public override void UpdateSlider()
    {
        // The maximum is set before the value so the value is not clamped to an old maximum.
        slider.maxValue = barInfo.MaxValue;
        slider.value = barInfo.CurrentValue;
        text.SetText(string.Format("{0:0.#}", barInfo.CurrentValue) + "/" + string.Format("{0:0.#}", barInfo.MaxValue));
    }
}
