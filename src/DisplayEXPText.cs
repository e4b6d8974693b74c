using TMPro;
using UnityEngine;

/// <summary>
/// Spawns floating "EXP n" text each time experience rises.
/// </summary>
public class DisplayEXPText : DisplayPopUpText
{
    private Exp exp;

    private void Awake()
    {
        exp = character.GetComponent<Exp>();
    }
    void Start()
    {
        // current starts at the bar's value, so the first gain shows its text.
        current = exp.CurrentValue;
    }

    void Update()
    {
        UpdateText(exp);
    }

    protected override void UpdateText(BarProgress bar)
    {
        if (current < bar.CurrentValue)
        {
            GameObject temp = Instantiate(textObj, transform.TransformPoint(startPosition), Quaternion.Euler(0, -90, 0));
            TextMeshPro tmp = temp.GetComponent<TextMeshPro>();
            // A gain from 40 to 55.5 shows "EXP 15.5".
            tmp.SetText(string.Format("EXP {0:0.#}", bar.CurrentValue - current));
        }
        // current follows the bar up and down (a level up drops it), so each gain shows its own
        // amount.
        current = bar.CurrentValue;
    }
}
