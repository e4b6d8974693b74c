/*
 * Copies a Health component's max and current values into the slider and label, and restarts the
 * inherited SlowUpdate loop on every enable without stacking loops.
 */
using UnityEngine;

public class HPUpdater : BarUpdater
{
    public Health barInfo;

    void Start()
    {
    }

    public override void UpdateSlider()
    {
        slider.maxValue = barInfo.MaxValue;
        slider.value = barInfo.CurrentValue;
        text.SetText(string.Format("{0:0.#}", barInfo.CurrentValue) + "/" + string.Format("{0:0.#}", barInfo.MaxValue));
    }
    
    private void OnEnable()
    {
        StopAllCoroutines();
        StartCoroutine(SlowUpdate());
    }
}
