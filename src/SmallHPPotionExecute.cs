using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SmallHPPotionExecute : ConsumableExecute
{
    Health hp;

    public ConsumableProperties item;
    public GameObject potionPS;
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
        // Heals regenAmount percent of max HP, clamped; with 20 and a max of 150 that is 30.
        hp.SetCurrentValue(-((item.regenAmount / 100f) * hp.MaxValue));
        if (hp.CurrentValue > hp.MaxValue)
        {
            hp.CurrentValue = hp.MaxValue;
        }
        GameObject go = Instantiate(potionPS, hp.transform.position, Quaternion.Euler(-90f, 0f, 0f));
    }

    public override IEnumerator ExecuteCoroutine()
    {
        return base.ExecuteCoroutine();
    }
}
