/*
 * Player melee attack built on AtkControl. Update starts a ground or air attack while the
 * NormalAtk axis is positive and no attack is running. DealDmg damages every enemy in range and
 * makes breakable boxes spawn items. A combo counter raises damage by comboDmgPercent per counted
 * hit and returns to 0 after comboResetTimer seconds without a hit; the last step of the attack
 * cycle also pushes targets away.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MeleeAtkControl : AtkControl
{
    private Energy energy;
    private CharacterProperties stat;

    public float pushBackPower;
    public float comboDmgPercent;

    private int combo = 0;
    private float comboResetTimer = 3f;
    private float timeSinceLastHit = 0f;

    private void Awake()
    {
        Init();
        energy = GetComponent<Energy>();
        stat = GetComponent<CharacterProperties>();

    }

    // Start is called before the first frame update
    private void Start()
    {
        atkIndex = 1;
    }

    // Update is called once per frame
    private void Update()
    {
        // Any positive axis value counts as pressed; while the input is held, SetAtk writes the
        // same step again each frame.
        if (Input.GetAxis("NormalAtk") > 0 && !action.IsAtking())
        {
            if (action.grounded)
                SetAtk(false);
            else
                SetAtk(true);
        }


        // Time since the last damaging hit; once it passes 3 seconds the combo returns to 0.
        timeSinceLastHit += Time.deltaTime;
        if(timeSinceLastHit > comboResetTimer)
        {
            combo = 0;
        }
    }


    public void DealDmg()
    {
        var equipment = GetComponent<EquipmentControl>();
        GetTargetInRange().ForEach(item =>
        {
            var dmg = item.GetComponent<CharacterProperties>().CalculateDmgWillTake(transform,null,Vector3.zero,equipment.GetCombineDamageList(), false);
            // Example: with comboDmgPercent 0.1 and combo 3, damage is multiplied by 1.3. combo
            // rises inside this loop, so later targets in the same swing get a larger bonus.
            dmg *= 1 + combo * comboDmgPercent;
            timeSinceLastHit = 0;

            item.GetComponent<Health>().SetCurrentValue(dmg);
            item.GetComponent<EnemyBrain>().SetHitReaction();

            // Only the final step of the attack cycle pushes targets back.
            if (atkIndex == numberOfAtk)
            {
                Rigidbody itemRb = item.GetComponent<Rigidbody>();
                StartCoroutine(PushBack(itemRb));
            }
            RegenEnergy();
            combo++;
        });

        GetDestroyableInRange().ForEach(item =>
        {
            item.GetComponent<DropBoxControl>().SpawnItem();
        });
    }

    private IEnumerator PushBack(Rigidbody itemRb)
    {
        // The direction is fixed once, from the back of the target's facing at the moment of the
        // hit.
        Vector3 pushBackDirection = -itemRb.transform.forward;
        // Pushes every frame until the target leaves atkRange or is destroyed; the force is scaled
        // by Time.deltaTime.
        while (itemRb != null && Vector3.Distance(itemRb.position, transform.position) < atkRange)
        {
            itemRb.AddForce(pushBackPower * Time.deltaTime * pushBackDirection, ForceMode.VelocityChange);
            yield return new WaitForEndOfFrame();
        }
    }

    private void RegenEnergy()
    {
        // Runs once per enemy hit, so a swing that strikes three enemies applies energyPerHit
        // three times.
        energy.SetCurrentValue(-stat.energyPerHit);
    }

    public int getComboCount()
    {
        return combo;
    }
}
