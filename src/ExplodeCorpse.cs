/*
 * At Start, pushes its own Rigidbody with an explosion of forcePower centred on itself, radius 2.
 */
using UnityEngine;

public class ExplodeCorpse : MonoBehaviour
{
    public float forcePower;

    private Rigidbody rb;

    private void Awake()
    {
        rb = GetComponent<Rigidbody>();
    }

    private void Start()
    {
        rb.AddExplosionForce(forcePower,transform.position,2);
    }
}
