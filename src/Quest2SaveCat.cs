/*
 * Polls every updateRate seconds until no Enemy-tagged object lies within checkRange of this
 * object, then frees the cat. It activates the cat, switches off all of its MonoBehaviours except
 * CatBehavior and RandomPlaySound, moves it to the player, advances the quest and destroys itself.
 * Start and OnEnable each stop the loop before restarting it, so only one runs at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Quest2SaveCat : MonoBehaviour
{
    public float checkRange;
    public float updateRate;
    public Transform cat;
    public Transform player;
    public Quest2Listener listener;
    private bool free;

    private void Start()
    {
        free = false;
        StopAllCoroutines();
        StartCoroutine(SlowUpdate());
    }

    IEnumerator SlowUpdate()
    {
        while (true)
        {
            List<GameObject> enemies = new List<GameObject>(GameObject.FindGameObjectsWithTag("Enemy"));
            // A distance equal to checkRange counts as nearby: with a range of 5, an enemy exactly
            // 5 away still blocks.
            free = !(enemies.Exists(item => Vector3.Distance(transform.position, item.transform.position) <= checkRange));
            if (free)
            {
                cat.gameObject.SetActive(true);
                List<MonoBehaviour> monoBehaviours = new List<MonoBehaviour>(cat.GetComponents<MonoBehaviour>());
                monoBehaviours.ForEach(item => item.enabled = false);
                cat.GetComponent<CatBehavior>().enabled = true;
                cat.GetComponent<RandomPlaySound>().enabled = true;
                cat.position = player.position;
                listener.NextNode();
                Destroy(gameObject);
                break;
            }   
            yield return new WaitForSeconds(updateRate);
        }
    }

    private void OnDrawGizmosSelected()
    {
        DebugExtension.DrawCircle(transform.position, Color.green, checkRange);
    }

    private void OnEnable()
    {
        StopAllCoroutines();
        StartCoroutine(SlowUpdate());
    }
}
