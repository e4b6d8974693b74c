/*
 * Damages enemies around a fixed point for a limited time. The center is the player's position
 * when the bomb is created, and DestroyObject removes the bomb after duration. Meanwhile a
 * coroutine deals half of dmg to each living enemy in range every refreshRate seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SmokeBomb : MonoBehaviour
{
    public float range;
    public float dmg;
    public float refreshRate;
    public float duration;

    private Vector3 bombPosition;

    public Transform player;
    private void Awake()
    {
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
        // The center is fixed in Awake, so the area stays put even if the player or the bomb later
        // moves.
        bombPosition = player.transform.position;
    }

    // Start is called before the first frame update
    void Start()
    {
        GetComponent<DestroyObject>().delay = duration;
        GetComponent<DestroyObject>().enabled = true;
        StartCoroutine(reapplyDamage());
    }

    public List<Transform> GetTargetInRange(float range)
    {
        // Each object tagged Enemy must have an EnemyBrain, and every target hit must have a
        // Health, since both are read without null checks.
        List<GameObject> enemy = new List<GameObject>(GameObject.FindGameObjectsWithTag("Enemy"));
        List<Transform> targetsInRange = new List<Transform> { };
        enemy.ForEach(item =>
        {
            // Dead enemies are skipped, so they take no more damage or hit reactions.
            if (!item.GetComponent<EnemyBrain>().Dead && Vector3.Distance(item.transform.position, bombPosition) <= range) targetsInRange.Add(item.transform);
        });
        return targetsInRange;
    }

    public void dealDmg(float dmg)
    {
        GetTargetInRange(range).ForEach(item =>
        {
            item.GetComponent<Health>().SetCurrentValue(dmg);
            item.GetComponent<EnemyBrain>().SetHitReaction();

            Debug.Log(item.gameObject + " take damage: " + dmg);
        });
    }


    IEnumerator reapplyDamage()
    {
        while (true)
        {
            // With dmg 20 and refreshRate 0.5, each enemy in range takes 10 at once and then 10
            // every half second.
            dealDmg(0.5f * dmg);

            yield return new WaitForSeconds(refreshRate);
        }
    }
}
