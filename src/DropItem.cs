using System.Collections.Generic;
using UnityEngine;

public class DropItem : MonoBehaviour
{
    public GameObject smoke;
    public List<GameObject> item;
    public float itemHeightAdjustment;
    public Vector3 rotation;
    private float spawn;

    // Start is called before the first frame update
    void Start()
    {
       
    }

    /**
    * Spawn the item
    * 
    * Parameters: void
    * return void
    */
    public void SpawnItem()
    {
        Vector3 position = transform.position;
        position.y += itemHeightAdjustment;

        // Smoke
        if (smoke != null)
            Instantiate(smoke, position, Quaternion.identity);

        // Generate Item
        int ran = Random.Range(0, item.Count);

        if (item != null && item.Count > 0)
        {
            ItemProperties itemToSpawn = item[ran].GetComponent<ItemContainer>().itemProperties;

            // COMPARE DROP RATE
            if ((Random.Range(0f, 100f) <= itemToSpawn.dropRate))
            {
                // MINIMUM 1 ITEM MAXIMUM 3 ITEM (NOT INCLUDE 4)
                spawn = Random.Range(1, 4);
                for (int i = 0; i < spawn; i++)
                {
                    Instantiate(item[ran], position, Quaternion.Euler(rotation));
                }
            }
        }
    }
}
