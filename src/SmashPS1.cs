/*
 * Spawns the prefabs in wrack one per interval, in list order, at the caster position captured in
 * Start. Example: three prefabs with interval 0.2 appear at 0, 0.2 and 0.4 s, and an empty list
 * spawns nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SmashPS1 : MonoBehaviour
{
    public List<GameObject> wrack;
    public float interval;
    public Transform caster;
    Vector3 castLocation;
    int wave = 0;

    // Start is called before the first frame update
    void Start()
    {
        castLocation = caster.position;
        StartCoroutine(SpawnWaves());
    }

    IEnumerator SpawnWaves()
    {
        while (wave < wrack.Count)
        {
            // The int overload of Random.Range gives a whole-degree yaw from 0 to 359.
            GameObject w = Instantiate(wrack[wave], castLocation, Quaternion.Euler(-90, UnityEngine.Random.Range(0, 360), 0));
            wave++;
            yield return new WaitForSeconds(interval);
        }
    }
}
