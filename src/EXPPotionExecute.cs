/*
 * Restores the player's Energy in five equal ticks two seconds apart, with each tick capped at
 * MaxValue.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EXPPotionExecute : ConsumableExecute
{
    Energy energy;

    public ConsumableProperties item;
    // Start is called before the first frame update
    void Start()
    {
        // Energy is fetched in Start, so the coroutine relies on Start having run first.
        energy = GameObject.FindGameObjectWithTag("Player").GetComponent<Energy>();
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
        Debug.Log("EPPotion works");
        for (int i = 0; i < 5; i++)
        {
            // regenAmount 30 gives five ticks of 6, at 0, 2, 4, 6 and 8 seconds.
            energy.CurrentValue += item.regenAmount / 5f;
            if (energy.CurrentValue > energy.MaxValue)
            {
                energy.CurrentValue = energy.MaxValue;
            }
            yield return new WaitForSeconds(2);
        }
        Debug.Log("EPPotion done");
    }
}
