/*
 * Reads horizontal and jump input each frame and moves the character. Facing follows the sign of
 * the input. On the ground it writes Movement and can jump, and in the air it adds forward force
 * and sets falling.
 */
using UnityEngine;

public class MovementControl : MonoBehaviour
{
    private ActionControl action;
    private CapsuleCollider capsuleCollider;
    private Rigidbody rb;

    public float jumpPower;
    public float runSpeed;
    public float sprintSpeed;
    public float jumpFwdSpeed;

    private float move;
    private bool jump;
    
    private void Awake()
    {
        action = GetComponent<ActionControl>();
        capsuleCollider = GetComponent<CapsuleCollider>();
        rb = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        move = Input.GetAxis("Horizontal");
        jump = Input.GetButtonDown("Jump");

        // A positive input faces +Z and a negative one faces -Z; the zero check avoids looking
        // along a zero vector.
        if (move != 0)
            transform.rotation = Quaternion.LookRotation(move * Vector3.forward);


        if (action.grounded)
        {
            // Grounded frames reset status on every Update, which clears Fall; SetJump comes after
            // this in the same frame.
            action.ResetStatus();
            action.SetMovement(move);
            
           

            if (jump && !action.IsAtking())
            {
                action.SetJump();
                // Force is scaled by fixedDeltaTime, so the jump impulse does not change with the
                // Update frame time.
                rb.AddForce(Vector3.up * jumpPower * Time.fixedDeltaTime, ForceMode.VelocityChange);
            }
                
        }
        else
        {
            // Air steering is skipped while pressing against a side contact or attacking.
            if (move != 0 && !action.IsSideBlocked() && !action.IsAtking())
                rb.AddForce(transform.forward * jumpFwdSpeed * Time.deltaTime, ForceMode.VelocityChange);
            action.SetFall(true);
        }
    }

    bool CheckFront()
    {
        Ray ray = new Ray(action.centerPoint.position, transform.forward);
        
        // Same AI-layer probe as MoveCollision, but it reaches only as far as the capsule radius.
        if (Physics.Raycast(ray, out RaycastHit hit, capsuleCollider.radius, 1 << LayerMask.NameToLayer("AI")))
            return true;
        

        return false;
    }
}
