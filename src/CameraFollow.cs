/*
 * Makes the right or left Cinemachine virtual camera live by priority, following the sign of
 * horizontal input.
 */
using UnityEngine;
using Cinemachine;

public class CameraFollow : MonoBehaviour
{
    public CinemachineVirtualCamera vCamR;
    public CinemachineVirtualCamera vCamL;
    void Start()
    {
        vCamR.Priority = 1;
        vCamL.Priority = 0;
    }

    private void Update()
    {
        
        float mx = Input.GetAxisRaw("Horizontal");
        // Raw input of 0 changes nothing, so the camera of the last direction stays live.
        if (mx > 0)
        {
            vCamR.Priority = 1;
            vCamL.Priority = 0;
        }
        else if (mx < 0)
        {
            vCamL.Priority = 1;
            vCamR.Priority = 0;
        }
    }

}
