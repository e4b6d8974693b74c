/*
 * Spawns bats that chase the player, handing each one this spawner's player. Every interval
 * seconds, one roll of spawnChance percent decides whether a bat appears at a random distance
 * ahead along Z, until maxNumber have appeared.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnBat : MonoBehaviour
{
    public GameObject bat;
    public float range;
    public int maxNumber;
    public float interval;
    public float spawnChance;

    public Transform player;
    // Start is called before the first frame update
    void Start()
    {
       
    }



    private IEnumerator Spawn()
    {
        int count = 0;
        while (count < maxNumber)
        {
            // Only successful rolls count, so with spawnChance 50 and interval 2 a bat comes about
            // every 4 seconds on average, and the total time is not fixed.
            if (Random.Range(0f, 100f) <= spawnChance)
            {
                float posZ = Random.Range(0, range) + transform.position.z;
                Vector3 pos = transform.position;
                pos.z = posZ;
                GameObject go = Instantiate(bat, pos, Quaternion.identity);
                BatMove batMove=go.GetComponent<BatMove>();
                batMove.player = player;
                count++;
            }
            yield return new WaitForSeconds(interval);
        
        }

    }

    private void OnEnable()
    {
        // Each enable starts a new Spawn whose count begins at zero.
        StartCoroutine(Spawn());
    }
}
