using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SmallEnergyPotionExecute : ConsumableExecute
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
        // A negative value restores energy; the effect spawns at the player, rotated to point
        // upward.
        energy.SetCurrentValue(-item.regenAmount);
        GameObject go = Instantiate(potionPS, energy.transform.position, Quaternion.Euler(-90f, 0f, 0f));
    }

    public override IEnumerator ExecuteCoroutine()
    {
        return base.ExecuteCoroutine();
    }
}
