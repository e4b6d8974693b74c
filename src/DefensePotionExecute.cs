/*
 * Heals the player over time by splitting regenAmount into five equal ticks two seconds apart,
 * each capped at MaxValue.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DefensePotionExecute : ConsumableExecute
{
    Health hp;

    public ConsumableProperties item;
    // Start is called before the first frame update
    void Start()
    {
        hp = GameObject.FindGameObjectWithTag("Player").GetComponent<Health>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public override void ExecuteItem()
    {
    }

    public override IEnumerator ExecuteCoroutine()
    {
        Debug.Log("D Potion works");
        for (int i = 0; i < 5; i++)
        {
            // With regenAmount 50, each tick adds 10, at 0, 2, 4, 6 and 8 seconds, and the
            // coroutine ends after one more two-second wait.
            hp.CurrentValue += item.regenAmount / 5f;
            // The clamp runs on every tick, so any healing past the maximum is lost.
            if (hp.CurrentValue > hp.MaxValue)
            {
                hp.CurrentValue = hp.MaxValue;
            }
            yield return new WaitForSeconds(2);
        }
        Debug.Log("D Potion done");
    }
}
