using UnityEngine;
using TMPro; 
using UnityEngine.UI;

public class XPUpdater : BarUpdater
{
    public Exp barInfo;
    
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
        // maxValue is set before value so that the slider does not clamp value to the old maximum.
        slider.maxValue = barInfo.MaxValue;
        slider.value = barInfo.CurrentValue;
        // {0:0.#} shows at most one decimal: 12.34 becomes 12.3, and 5.0 becomes 5.
        text.SetText(string.Format("{0:0.#}",barInfo.CurrentValue) + "/"+string.Format("{0:0.#}",barInfo.MaxValue));
    }
}
