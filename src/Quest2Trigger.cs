/*
 * Advances the second quest when the player enters, then deactivates so it fires once.
 */
using UnityEngine;

public class Quest2Trigger : MonoBehaviour
{
    public Quest2Listener listener;
    void Start()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Player")
        {
            listener.NextNode();
            gameObject.SetActive(false);
        }
    }
}
