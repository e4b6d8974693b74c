/*
 * Maps keys to UI panels: L, I, O and U toggle the quest, inventory, equipment and character stats
 * panels, Escape closes all of them and the mini settings menu, and holding Tab shows the four tip
 * objects. Start initializes the inventory, hotbar and equipment UI components in their children
 * before any toggling.
 */
using UnityEngine;

public class UIHotkey : MonoBehaviour
{
    public GameObject quest;
    public GameObject inventory;
    public GameObject equipment;
    public GameObject charStats;
    public GameObject hotbar;
    public GameObject tips;
    public GameObject tipsText;
    public GameObject equipmentTips;
    public GameObject iconTips;
    public GameObject miniMenuSettings;

    // Start is called before the first frame update
    void Start()
    {
        inventory.GetComponentInChildren<InventoryUI>().Initialize();
        hotbar.GetComponentInChildren<InventoryUI>().Initialize();
        equipment.GetComponentInChildren<EquipmentUI>().Initialize();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.L) || Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape also enters each block, and because Escape fails this test it always takes
            // the SetActive(false) branch, so pressing L and Escape in the same frame closes the
            // panel rather than opening it.
            if (!quest.activeInHierarchy && !Input.GetKeyDown(KeyCode.Escape))
                quest.SetActive(true);
            else quest.SetActive(false);
        }
        if (Input.GetKeyDown(KeyCode.I) || Input.GetKeyDown(KeyCode.Escape))
        {
            if (!inventory.activeInHierarchy && !Input.GetKeyDown(KeyCode.Escape))
                inventory.SetActive(true);
            else inventory.SetActive(false);
        }
        if (Input.GetKeyDown(KeyCode.O) || Input.GetKeyDown(KeyCode.Escape))
        {
            if (!equipment.activeInHierarchy && !Input.GetKeyDown(KeyCode.Escape))
                equipment.SetActive(true);
            else equipment.SetActive(false);
        }
        if (Input.GetKeyDown(KeyCode.U) || Input.GetKeyDown(KeyCode.Escape))
        {
            if (!charStats.activeInHierarchy && !Input.GetKeyDown(KeyCode.Escape))
                charStats.SetActive(true);
            else charStats.SetActive(false);
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (miniMenuSettings.activeInHierarchy && Input.GetKeyDown(KeyCode.Escape))
                miniMenuSettings.SetActive(false);
        }

        // Tab is read with GetKey, so the tips show only while it is held, and the else branch
        // hides all four on every frame it isn't.
        if (Input.GetKey(KeyCode.Tab))
        {
            if (!tips.activeInHierarchy)
            {
                tips.SetActive(true);
                tipsText.SetActive(true);
                equipmentTips.SetActive(true);
                iconTips.SetActive(true);
            }
        }
        else
        {
            tips.SetActive(false);
            tipsText.SetActive(false);
            equipmentTips.SetActive(false);
            iconTips.SetActive(false);
        }
    }
}
