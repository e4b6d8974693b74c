/*
 * Restores energy at once: it passes the negated regenAmount to SetCurrentValue and spawns
 * potionPS at the player, turned so its forward axis points up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LargeEnergyPotionExecute : ConsumableExecute
{
    Energy energy;

    public ConsumableProperties item;
    public GameObject potionPS;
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
        // The amount is negated because SetCurrentValue takes damage as a positive value, the way
        // ProjectileControl calls it.
        energy.SetCurrentValue(-item.regenAmount);
        GameObject go = Instantiate(potionPS, energy.transform.position, Quaternion.Euler(-90f, 0f, 0f));
    }

    public override IEnumerator ExecuteCoroutine()
    {
        // This just returns the base coroutine, which ends after a single zero-second wait.
        return base.ExecuteCoroutine();
    }
}
