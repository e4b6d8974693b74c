using UnityEngine;

public class ExplodePieces : MonoBehaviour
{
    public float forcePower;
    public float radius;
    // Start is called before the first frame update
    void Start()
    {
        // Pushes the piece outward using its own position as the explosion center.
        GetComponent<Rigidbody>().AddExplosionForce(forcePower, transform.position, radius);
    }
}
