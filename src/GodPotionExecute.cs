using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GodPotionExecute : ConsumableExecute
{
    Health hp;

    public ConsumableProperties item;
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
    }

    public override IEnumerator ExecuteCoroutine()
    {
        Debug.Log("GodPotion works");
        // Invincibility lasts 5 seconds; a second potion used during that time is ended by the
        // first one's reset.
        hp.isInvincible = true;
        yield return new WaitForSeconds(5f);
        hp.isInvincible = false;
        Debug.Log("GodPotion done");
    }
}
