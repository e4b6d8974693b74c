/*
 * When this object is destroyed, it spawns item at its position, raised by itemHeightAdjustment
 * and rotated by the rotation Euler angles.
 */
using UnityEngine;

public class SpawnItem : MonoBehaviour
{
    public GameObject item;
    public float itemHeightAdjustment;
    public Vector3 rotation;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void OnDestroy()
    {

        Vector3 pos = transform.position;
        pos.y += itemHeightAdjustment;
        Instantiate(item, pos, Quaternion.Euler(rotation));
        Destroy(gameObject);

    }
}
