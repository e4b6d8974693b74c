using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Spawns a floating number each time health drops.
/// </summary>
public class DisplayDmgText : DisplayPopUpText
{
    private Health hp;

    private void Awake()
    {
        // character must be set before Awake and must have a Health component.
        hp = character.GetComponent<Health>();
    }
    // Start is called before the first frame update
    void Start()
    {
        Initialize(hp);
    }

    // Update is called once per frame
    void Update()
    {
        UpdateText(hp);
    }

    protected override void UpdateText(BarProgress bar)
    {
        // Only a drop in health spawns text.
        if (current > bar.CurrentValue)
        {
            GameObject temp = Instantiate(textObj, transform.TransformPoint(startPosition), Quaternion.Euler(0, -90, 0));
            TextMeshPro tmp = temp.GetComponent<TextMeshPro>();
            // Shows at most one decimal; a loss of 12.46 shows "12.5".
            tmp.SetText(string.Format("{0:0.#}", current - bar.CurrentValue));
            hp.GetIsCrit(out bool bonusCrit);
            // Crit hits are shown in orange.
            if (bonusCrit) tmp.color = new Color32(255, 106, 0, 255);
        }
        // current follows the bar up and down (healing raises it), so each hit shows its own
        // amount.
        current = bar.CurrentValue;
    }
}
