using UnityEngine;

/// <summary>
/// Follows the dashing caster and leaves an after-image each time the caster moves more than
/// spawnShadowOffset from the last spawn point.
/// </summary>
public class ShadowDashPS1 : MonoBehaviour
{
    public Vector3 oldPos;
    public Transform caster;
    public float spawnShadowOffset;
    public GameObject afterImage;


    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Stops once DestroyObject is enabled at the end of the dash.
        if (!GetComponent<DestroyObject>().enabled && Vector3.Distance(oldPos, caster.position) > spawnShadowOffset)
        {
            transform.position = caster.GetComponent<ActionControl>().centerPoint.position;
            oldPos = caster.position;
            GameObject temp = Instantiate(afterImage, caster.position, caster.rotation);
        }
    }
}
