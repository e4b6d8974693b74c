using UnityEngine;

public class BlockLevel : MonoBehaviour
{
    public bool isBlock;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void OnCollisionEnter(Collision collision)
    {
        // Set on first contact with the player and never cleared here.
        if (collision.collider.tag == "Player")
            isBlock = true;
    }
}
