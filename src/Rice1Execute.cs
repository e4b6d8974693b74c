/*
 * Raises vitality by regenAmount for thirty seconds, recomputes max HP and adds ten health per
 * point. It then reverses the vitality, recomputes the max and clamps health to it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Rice1Execute : ConsumableExecute
{
    Health hp;
    CharacterProperties stat;

    public ConsumableProperties item;
    // Start is called before the first frame update
    void Start()
    {
        hp = GameObject.FindGameObjectWithTag("Player").GetComponent<Health>();
        stat = GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterProperties>();
    }

    public override void ExecuteItem()
    {
    }

    public override IEnumerator ExecuteCoroutine()
    {
        stat.vit += (int)item.regenAmount;
        hp.MaxValue = stat.GetMaxHP();
        // regenAmount 3 adds 3 vit and 30 current HP.
        hp.CurrentValue += (int)item.regenAmount * 10;

        yield return new WaitForSeconds(30f);

        stat.vit -= (int)item.regenAmount;
        hp.MaxValue = stat.GetMaxHP();
        // The clamp removes any bonus health left over above the restored maximum.
        if (hp.CurrentValue > hp.MaxValue)
        {
            hp.CurrentValue = hp.MaxValue;
        }
    }
}
