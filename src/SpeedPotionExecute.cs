/*
 * Raises the player's AtkSpeedIncrease by a fixed 5 for ten seconds, then removes the same 5.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpeedPotionExecute : ConsumableExecute
{
    CharacterProperties stat;

    public ConsumableProperties item;
    // Start is called before the first frame update
    void Start()
    {
        // The stats lookup happens in Start, which must finish before the coroutine runs.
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
        Debug.Log("SpeedPotion works");
        stat.AtkSpeedIncrease += 5f;

        yield return new WaitForSeconds(10f);

        stat.AtkSpeedIncrease -= 5f;
        Debug.Log("SpeedPotion done");
    }
}
