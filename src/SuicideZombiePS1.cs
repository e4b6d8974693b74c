/*
 * An explosion effect that pushes the player's rigidbody away along z until it is pushbackRange
 * from the effect, then destroys itself. Its fields are set by the spawner before Start runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SuicideZombiePS1 : MonoBehaviour
{
    public float pushBackPower;
    public float pushbackRange;
    public Rigidbody playerRB;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(PushBack(playerRB));
    }

    IEnumerator PushBack(Rigidbody itemRb)
    {
        // The direction is only forward or back along z, away from the effect, and the AI and
        // ControllableCharacter layers stop colliding during the push.
        Vector3 pushBackDirection;

        //check where to push back
        if (itemRb.transform.position.z < transform.position.z)
            pushBackDirection = -Vector3.forward;
        else
            pushBackDirection = Vector3.forward;

        //ignore object collision
        Physics.IgnoreLayerCollision(LayerMask.NameToLayer("AI"),
            LayerMask.NameToLayer("ControllableCharacter"));
        
        while(itemRb != null)
        {
            //push back
            itemRb.AddForce(pushBackPower * Time.deltaTime * pushBackDirection, ForceMode.Impulse);
            
            //check if out of push range, stop
            if (Vector3.Distance(itemRb.position, transform.position) >= pushbackRange)
            {
                // Collisions between the two layers are restored before the effect removes itself.
                Physics.IgnoreLayerCollision(LayerMask.NameToLayer("AI"),
                    LayerMask.NameToLayer("ControllableCharacter"), false);               
                Destroy(this.gameObject);
                break;
            }

            yield return new WaitForEndOfFrame();
        } 
    }
}
