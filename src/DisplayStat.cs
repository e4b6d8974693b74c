/*
 * Base for stat labels; each subclass writes its stat into text in UpdateText.
 */
using TMPro;
using UnityEngine;

public abstract class DisplayStat : MonoBehaviour
{
    public TextMeshProUGUI text;
    public Color bonusAmountColor;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public abstract void UpdateText();
}
