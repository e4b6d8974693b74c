/*
 * Adds regenAmount, cast to int, to the player's CritChance for twenty seconds, then subtracts the
 * same value.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Ramen1Execute : ConsumableExecute
{
    CharacterProperties stat;

    public ConsumableProperties item;
    // Start is called before the first frame update
    void Start()
    {
        // The stats are looked up in Start, which must run before the coroutine.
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
        Debug.Log("Ramen works");
        stat.CritChance += (int)item.regenAmount;

        yield return new WaitForSeconds(20);

        stat.CritChance -= (int)item.regenAmount;
        Debug.Log("Ramen done");
    }
}
