/*
 * Each time it is enabled, moves the object to the checkpoint and switches itself off again.
 */
using UnityEngine;

public class TeleportToCheckpoint : MonoBehaviour
{
    public Transform checkpoint;

    // Use this for initialization
    void Start()
    {
        
    }

    private void OnEnable()
    {
        transform.position = checkpoint.position;
        this.enabled = false;
    }
}
