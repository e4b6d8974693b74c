using UnityEngine;

public class UIRotationLock : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Forces a fixed world rotation every frame, overriding any parent rotation.
        transform.rotation = Quaternion.Euler(0f,-90f,0f);
    }
}
