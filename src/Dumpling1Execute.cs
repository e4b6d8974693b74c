/*
 * Raises the player's maximum and current energy by regenAmount for thirty seconds. It then lowers
 * the maximum again and clamps current energy to it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Dumpling1Execute : ConsumableExecute
{
    Energy energy;

    public ConsumableProperties item;
    // Start is called before the first frame update
    void Start()
    {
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
        Debug.Log("Dumpling works");
        // The chained assignment changes CharacterProperties.MaxEnergy and copies the result into
        // Energy.MaxValue, keeping both in step on the player object.
        energy.MaxValue = energy.GetComponent<CharacterProperties>().MaxEnergy += item.regenAmount;
        energy.CurrentValue += item.regenAmount;
        yield return new WaitForSeconds(30f);
        energy.MaxValue = energy.GetComponent<CharacterProperties>().MaxEnergy -= item.regenAmount;
        if (energy.CurrentValue > energy.MaxValue)
        {
            // With max 100 and regenAmount 20, the max becomes 120; if 110 energy is left after
            // thirty seconds, it is cut back to 100.
            energy.CurrentValue = energy.MaxValue;
        }
        Debug.Log("Dumpling done");
    }
}
