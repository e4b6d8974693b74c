/*
 * Routes pointer clicks on an item icon to its ItemIconClick: the right button uses the item, the
 * left picks it up or drops it, and other buttons are ignored.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ItemUIClick : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData pointerEventData)
    {
        if(pointerEventData.button == PointerEventData.InputButton.Right)
        {
            GetComponent<ItemIconClick>().UseItemUIEvent(GetComponent<ItemSlotInfo>());
        }
        else if(pointerEventData.button == PointerEventData.InputButton.Left)
        {
            GetComponent<ItemIconClick>().MouseOnItemUIEvent();
        }
    }
}
