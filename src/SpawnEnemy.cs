using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnEnemy : MonoBehaviour
{
    public float respawnInterval;
    public float spawnTimeAfterStop;
    public float spawnRange;
    public GameObject enemy;
    private float numberSpawned = 0;
    public float maxNumberSpawn;

    private GameObject player;
    private float timer;
    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        timer = 0;
        StartCoroutine(Spawn());
    }

    float zLocationGenerator()
    {
        // Picks a side at random, so enemies spawn within spawnRange on either side along z.
        int randomInt = Random.Range(0, 2);
        if (randomInt == 0)
        {
            return Random.Range(0f, spawnRange);
        }
        else
        {
            return -1 * Random.Range(0f, spawnRange);
        }
    }


    IEnumerator Spawn()
    {
        while (true)
        {
            // Spawns while under the cap and inside the burst window; each spawn resets timer, so
            // the burst continues while enemies keep appearing.
            if (numberSpawned < maxNumberSpawn && timer <= spawnTimeAfterStop)
            {
                numberSpawned++;
                // X is always 0 and only z is offset, so spawns lie on a line through the world
                // origin in x.
                GameObject go = Instantiate(enemy, new Vector3(0, transform.position.y, transform.position.z + zLocationGenerator()), Quaternion.identity);
                go.GetComponent<EnemyBrain>().player = player.transform;
                timer = 0;
            }

            // Timer counts simulated time in respawnInterval steps, not real elapsed time.
            timer += respawnInterval;
            // Once the cap stops spawning, timer climbs until it reaches spawnTimeAfterStop; the
            // count and timer then reset and a new burst can begin. With interval 1 and stop time
            // 3, the next burst starts about three ticks after the last spawn.
            if (timer >= spawnTimeAfterStop)
            {
                numberSpawned = 0;
                timer = 0;
            }

            yield return new WaitForSeconds(respawnInterval);
        }
    }
}
