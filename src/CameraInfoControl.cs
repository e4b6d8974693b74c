/*
 * Keeps this object on the target's position, set at start and again on every physics step.
 */
using UnityEngine;
using Cinemachine;

public class CameraInfoControl : MonoBehaviour
{
    public Transform target;
    
    void Start()
    {
        transform.position = target.position;
    }

    void FixedUpdate()
    {
        transform.position = target.position;
    }
}
