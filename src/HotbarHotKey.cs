/*
 * On the bound key, spawns the slotted item's sound object at the player. For consumables, it runs
 * the item's effect and coroutine, then reports the use through ItemIconClick.
 */
using UnityEngine;
using UnityEngine.UI;

public class HotbarHotKey : MonoBehaviour
{
    public KeyCode inputKey;
    public Transform player;

    void Start()
    {

    }

    void Update()
    {
        if (Input.GetKeyDown(inputKey))
        {
            ItemSlotInfo itemSlotInfo = this.GetComponent<ItemSlotInfo>();
            if (itemSlotInfo.item != null && itemSlotInfo.item.audioClip != null)
            {
                Instantiate(itemSlotInfo.item.audioClip, player.transform.position, Quaternion.identity);
            }
            if (itemSlotInfo.itemUI != null && itemSlotInfo.item.itemType == ItemProperties.ItemType.Consumable)
            {
                itemSlotInfo.itemUI.GetComponent<ConsumableExecute>().ExecuteItem();
                // The coroutine runs on this hotbar component, so it stops if this object is
                // disabled or destroyed.
                StartCoroutine(itemSlotInfo.itemUI.GetComponent<ConsumableExecute>().ExecuteCoroutine());
                itemSlotInfo.itemUI.GetComponent<ItemIconClick>().UseItemUIEventHotBar();
            }
        }
    }
}
