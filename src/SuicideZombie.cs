/*
 * An enemy that blows itself up near the player. Each time it is enabled, it restarts a polling
 * coroutine that checks at random intervals until the player is in attack range and the brain is
 * not attacking. It then sets the attack, starts a blinking countdown and stops polling. When the
 * countdown reaches delay, it deals explosion damage if the player is within explodeRange and dies
 * through its brain.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SuicideZombie : MeleeAtk
{
    public float explodeRange;
    public float delay;
    public float blinkRate;
    public Color color;

    public List<SkinnedMeshRenderer> skinnedMats;
    public GameObject explodeGo;

    void Awake()
    {
        brain = GetComponent<EnemyBrain>();
        playerAction = brain.player.GetComponent<ActionControl>();
        equipment = GetComponent<EquipmentControl>();
        playerStat = brain.player.GetComponent<CharacterProperties>();
        playerHP = brain.player.GetComponent<Health>();
        playerRB = brain.player.GetComponent<Rigidbody>();
    }

    // Use this for initialization
    void Start()
    {
        
    }
    
    IEnumerator SlowUpdate()
    {
        while (true)
        {
            //if attack range contain player
            if (playerInAttackRange() && brain.Attack == 0)
            {
                brain.resetStatus();
                brain.Attack = 1;
                StartCoroutine(Charge());
                break;
            }

            //slow update
            yield return new WaitForSeconds(Random.Range(minUpdateRate, maxUpdateRate));
        }
    }

    public override void DealDmg()
    {
        //deal dmg to player
        if (playerInAttackRange(explodeRange))
        {
            // The damage comes from the player's stats applied to this zombie's own weapon damage
            // list, and the same amount drives the player's hit reaction.
            float damageReceive = playerStat.CalculateDmgWillTake(transform, null, Vector3.zero, equipment.GetCombineDamageList(), false);
            playerHP.SetCurrentValue(damageReceive);
            playerAction.SetHitReaction(damageReceive);

            GameObject explodeClone = Instantiate(explodeGo, transform.position, Quaternion.identity);
            SuicideZombiePS1 zombiePS1 = explodeClone.GetComponent<SuicideZombiePS1>();
            zombiePS1.pushBackPower = pushBackPower;
            zombiePS1.pushbackRange = pushbackRange;
            zombiePS1.playerRB = playerRB;
        }
    }

    IEnumerator Charge()
    {
        float timer = 0;
        float blinkTime = 0;
        bool blink = false;
        // The first renderer's color is the one restored on every renderer.
        Color oldColor = skinnedMats[0].material.color;

        while (true)
        {
            timer += Time.deltaTime;

            if (timer >= delay)
            {
                DealDmg();
                brain.SetDead();
                break;
            }
            else
            {
                // blink flips each time timer passes blinkTime, which then moves one blinkRate
                // ahead. With blinkRate 0.2, the renderers alternate about every 0.2 seconds,
                // starting on the original color.
                if (timer > blinkTime)
                {
                    blinkTime += blinkRate;
                    blink = !blink;
                }

                skinnedMats.ForEach(item =>
                {
                    if (!blink)
                    {
                        item.material.color = color;
                    }
                    else if (blink)
                    {
                        item.material.color = oldColor;
                    }
                });
            }

            yield return new WaitForEndOfFrame();
        }
    }

    private void OnEnable()
    {
        brain = GetComponent<EnemyBrain>();
        playerAction = brain.player.GetComponent<ActionControl>();
        equipment = GetComponent<EquipmentControl>();
        playerStat = brain.player.GetComponent<CharacterProperties>();
        playerHP = brain.player.GetComponent<Health>();
        playerRB = brain.player.GetComponent<Rigidbody>();

        // Stopping first keeps a re-enable from running two polls or charges at once.
        StopAllCoroutines();
        StartCoroutine(SlowUpdate());
    }
}
