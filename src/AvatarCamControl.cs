using UnityEngine;

/// <summary>
/// Turns this camera each frame to face lookAt.
/// </summary>
public class AvatarCamControl : MonoBehaviour
{
    public Transform lookAt;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // If the two positions are equal, the direction is zero and no valid rotation can be
        // built.
        transform.rotation = Quaternion.LookRotation((lookAt.position - transform.position).normalized);
    }
}
