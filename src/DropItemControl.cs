/*
 * Turns a dropped object into a pickup. When the player enters its trigger, the item from the
 * ItemContainer on this object is offered to the player's InventoryManager. Only if AddItem
 * returns true does it play a sound, show a pickup message and destroy itself.
 */
using UnityEngine;

public class DropItemControl : MonoBehaviour
{
    public GameObject itemPickUpSound;

    private ItemProperties itemProperties;
    private ItemTextManager itemText;

    private void Awake()
    {
        // This is read once in Awake, so the ItemContainer on this object must already hold its
        // item by then.
        itemProperties = GetComponent<ItemContainer>().itemProperties;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        // The && short-circuits, so AddItem is only called for objects tagged Player, and a false
        // return leaves the drop in the scene.
        if (other.tag == "Player" && other.GetComponent<InventoryManager>().AddItem(itemProperties))
        {
            //Play sound
            if (itemPickUpSound != null)
                Instantiate(itemPickUpSound, transform.position, Quaternion.identity);

            itemText = other.GetComponent<ActionControl>().textPickupUI
                                    .GetComponent<ItemTextManager>();
            itemText.gameObject.SetActive(true);
            // DestroyObject is switched off and back on around the text change, so its disable and
            // enable callbacks run again on every pickup.
            itemText.GetComponent<DestroyObject>().enabled = false;
            itemText.itemName.SetText(this.itemProperties.itemName + " added to inventory.");

            itemText.GetComponent<DestroyObject>().enabled = true;
            Destroy(this.gameObject);
        
        }

    }
}
