using UnityEngine;

/// <summary>
/// Keeps the trail on its target and faces it opposite to the target's parent.
/// </summary>
public class SpectralDaggerPS3 : MonoBehaviour
{
    public Transform followTarget;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (followTarget != null)
        {
            transform.position = followTarget.position;
            transform.rotation = Quaternion.LookRotation(-followTarget.parent.forward);
        }


    }
}
