using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bread1Execute : ConsumableExecute
{
    CharacterProperties stat;

    public ConsumableProperties item;
    // Start is called before the first frame update
    void Start()
    {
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
        Debug.Log("Bread works");
        // Adds a flat 5 dex for 3 seconds; regenAmount is not used. The same amount is removed
        // afterwards, so overlapping uses stack and unwind evenly.
        stat.dex += 5;

        yield return new WaitForSeconds(3);

        stat.dex -= 5;
        Debug.Log("Bread done");
    }
}
