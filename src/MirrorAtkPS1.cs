/*
 * On start, spawns bossImage at the caster's position, rotated -90 degrees about x with a random
 * yaw from 0 to 360.
 */
using UnityEngine;

public class MirrorAtkPS1 : MonoBehaviour
{
    public GameObject bossImage;
    public Transform caster;

    private Vector3 castLocation;

    void Start()
    {
        castLocation = caster.position; 

        Instantiate(bossImage, castLocation, Quaternion.Euler(-90, Random.Range(0, 360), 0));
    }
}
