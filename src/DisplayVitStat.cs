/*
 * Shows vitality every frame, with the equipment's BonusVit appended in bonusAmountColor.
 */
using UnityEngine;

public class DisplayVitStat : DisplayStat
{
    public CharacterProperties stat;

    private EquipmentControl equipment;

    void Awake()
    {
        // The EquipmentControl is taken from the object stat sits on, so stat must be assigned
        // before Awake.
        equipment = stat.GetComponent<EquipmentControl>();
    }
    void Start()
    {
        
    }

    void Update()
    {
        UpdateText();
    }

    public override void UpdateText()
    {
        text.SetText("VITALITY: " + stat.vit + "<color=#" + ColorUtility.ToHtmlStringRGB(bonusAmountColor) + "> (+" + equipment.BonusVit + ")");
    }
}
