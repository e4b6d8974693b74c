/*
 * Flags the player as safe while they stand inside any active safe zone. Every child of this
 * object is treated as a zone. A coroutine rechecks the distances every updateRate seconds while
 * the manager is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SafeZoneManager : MonoBehaviour
{
    public Transform player;
    public float updateRate;

    private List<Transform> safeZones;
    private ActionControl playerAction;

    private void Awake()
    {
        safeZones = new List<Transform>();

        // Zones are collected once in Awake, so children added later are not checked.
        for (int i = 0; i < transform.childCount; i++)
            safeZones.Add(transform.GetChild(i));

        playerAction = player.GetComponent<ActionControl>();
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    IEnumerator SlowUpdate()
    {
        while (true)
        {
            // A zone counts only while it is active in the hierarchy and within its own SafeZone
            // range, so every child needs a SafeZone component.
            if (safeZones.Exists(item => item.gameObject.activeInHierarchy && Vector3.Distance(player.position, item.position) <= item.GetComponent<SafeZone>().range)) playerAction.isSafe = true;
            else playerAction.isSafe = false;
            yield return new WaitForSeconds(updateRate);
        }
    }

    private void OnDisable()
    {
        // The flag is cleared here because nothing updates it once the coroutine stops.
        playerAction.isSafe = false;
        StopAllCoroutines();
    }

    private void OnEnable()
    {
        StopAllCoroutines();
        StartCoroutine(SlowUpdate());
    }
}
