/*
 * Breaks a box: it spawns the optional smoke and pieces prefabs, raised by itemHeightAdjustment,
 * then destroys the box.
 */
using UnityEngine;

public class DropBoxControl : MonoBehaviour
{
    public GameObject smoke;
    public GameObject pieces;
    public float itemHeightAdjustment;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void SpawnItem()
    {
        Vector3 spawnPos = transform.position;
        spawnPos.y += itemHeightAdjustment;

        // Either prefab can be left empty, and the box is still destroyed.
        if (smoke != null)
            Instantiate(smoke, spawnPos, Quaternion.identity);
        if (pieces != null)
            Instantiate(pieces, spawnPos, Quaternion.identity);

        Destroy(gameObject);
    }
}
