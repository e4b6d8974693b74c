/*
 * Shows a tooltip with an item's name and description while the mouse is over a filled inventory
 * or equipment slot, and hides it otherwise. Each frame it raycasts the UI under the cursor with
 * this object's GraphicRaycaster, looks for an object tagged "ItemSlot" first and "EquipmentSlot"
 * second, and reads the item from that object's slot component. While shown, the tooltip panel
 * follows the mouse.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DisplayItemStats : MonoBehaviour
{
    private float timer;
    public float delay;
    private GraphicRaycaster gr;
    public TextMeshProUGUI itemName;
    public TextMeshProUGUI itemDescription;
    public GameObject itemStats;
    private void Awake()
    {
        gr = GetComponent<GraphicRaycaster>();
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        MouseOnItemUIEvent();
    }

    public void MouseOnItemUIEvent()
    {
        bool result = false;
        PointerEventData pointerData = new PointerEventData(null);
        List<RaycastResult> results = new List<RaycastResult>();
        pointerData.position = Input.mousePosition;
        gr.Raycast(pointerData, results);
        // List.Find returns a default RaycastResult when nothing matches, and its gameObject is
        // null; that is what the checks below test.
        RaycastResult itemHit = results.Find(item => item.gameObject.tag == "ItemSlot");
        RaycastResult equipmentHit = results.Find(item => item.gameObject.tag == "EquipmentSlot");
        // An item slot under the cursor takes priority; an equipment slot is looked at only when
        // no item slot was hit, even if that item slot is empty.
        if(itemHit.gameObject != null)
        {
            if (itemHit.gameObject.GetComponent<ItemSlotInfo>().item != null)
            {
                ItemSlotInfo slot = itemHit.gameObject.GetComponent<ItemSlotInfo>();
                itemName.SetText(slot.item.itemName);
                itemDescription.SetText(slot.item.itemDescription);
                result = true;
            }
        }
        else if(equipmentHit.gameObject != null)
        {
            if(equipmentHit.gameObject.GetComponent<EquipmentSlotInfo>().item != null)
            {
                EquipmentSlotInfo slot = equipmentHit.gameObject.GetComponent<EquipmentSlotInfo>();
                itemName.SetText(slot.item.itemName);
                itemDescription.SetText(slot.item.itemDescription);
                result = true;
            }
        }
        if(result)
        {
            itemStats.SetActive(true);
            itemStats.GetComponent<RectTransform>().position = Input.mousePosition;
        }
        else
        {
            itemStats.SetActive(false);
        }
    }
}
