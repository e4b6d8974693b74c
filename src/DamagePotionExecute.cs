/*
 * Raises the player's str by regenAmount, cast to int, for ten seconds, and then takes the same
 * amount back off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DamagePotionExecute : ConsumableExecute
{
    CharacterProperties stat;

    public ConsumableProperties item;
    // Start is called before the first frame update
    void Start()
    {
        // The stats are looked up once in Start, so the coroutine must not start before Start has
        // run.
        stat = GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterProperties>();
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
        Debug.Log("DamagePotion works");
        stat.str += (int)item.regenAmount;

        yield return new WaitForSeconds(10f);

        // The same cast is used on both sides, so regenAmount 7.9 adds 7 and later removes exactly
        // 7.
        stat.str -= (int)item.regenAmount;
        Debug.Log("DamagePotion done");
    }
}
