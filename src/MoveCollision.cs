/*
 * Stops forward movement when an AI-layer collider is just ahead: on every physics step, a ray is
 * cast from ActionControl's centerPoint along the facing direction, and a hit sets the Movement
 * animator value to 0.
 */
using UnityEngine;

      
public class MoveCollision : MonoBehaviour
{

    private ActionControl action;
    private CapsuleCollider capsuleCollider;
    private Rigidbody rb;

    private void Awake()
    {
        action = GetComponent<ActionControl>();
        capsuleCollider = GetComponent<CapsuleCollider>();
        rb = GetComponent<Rigidbody>();
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    void FixedUpdate()
    {
        if(CheckFront())
            action.SetMovement(0);
    }

    private bool CheckFront()
    {
        
        Ray ray = new Ray(action.centerPoint.position, transform.forward);
        Debug.DrawRay(ray.origin, ray.direction);
        // The ray length is the magnitude of the collider's bounds extents, which is half the
        // bounding-box diagonal; the bit mask limits the test to the AI layer.
        if(Physics.Raycast(ray, out RaycastHit hit, capsuleCollider.bounds.extents.magnitude, 1 << LayerMask.NameToLayer("AI")))
        {
            return true;
        }
        else
            return false;

    }


}
