/*
 * Runs the hazard left where a bat hits the ground: a single shove and hit on a nearby player,
 * then a wave of summoned monsters. Start needs player to be set already, as BatMove does; it
 * caches the player's components and starts two coroutines that run side by side. PushBack pushes
 * the player along Z away from the sludge and deals damage once while they stay within
 * impactRange. Summon waits delay, then creates up to maxNumber monsters at interval, switches on
 * their scripts and hands them the player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SludgeControl : MonoBehaviour
{
    public float impactRange;
    public Transform player;
    public float pushbackPower;

    [Header("Monster Spawn")]
    public float summonRange;
    public int maxNumber;
    public float interval;
    public float delay;
    public GameObject monster;

    [Header("Dmg")]
    public float dmg;

    private ActionControl playerAction;
    private Health playerHP;
    // Start is called before the first frame update
    void Start()
    {
        playerAction = player.GetComponent<ActionControl>();
        playerHP = player.GetComponent<Health>();
        StartCoroutine(PushBack());
        StartCoroutine(Summon());
    }

    private bool IsPlayerInRange(float range)
    {
        return Vector3.Distance(player.position, transform.position) <= range;
    }

    private IEnumerator PushBack()
    {
        Rigidbody itemRb = player.GetComponent<Rigidbody>();
        Vector3 pushBackDirection;
        // Only Z is compared, so the push goes straight along world Z, away from the side the
        // sludge is on.
        if (itemRb.transform.position.z < transform.position.z)
            pushBackDirection = -Vector3.forward;
        else
            pushBackDirection = Vector3.forward;

        bool isDmg = false;
        while (itemRb != null)
        {
            if (IsPlayerInRange(impactRange))
            {
                itemRb.AddForce(pushbackPower * Time.deltaTime * pushBackDirection, ForceMode.VelocityChange);
                if (!isDmg)
                {
                 DealDmg();
                    isDmg = true;
                }
            }

            // The loop ends on the first frame the player is outside impactRange, including the
            // very first frame, so a player out of reach at landing is never pushed or hurt.
            if (!IsPlayerInRange(impactRange))
            {
                break;
            }
            yield return new WaitForEndOfFrame();
        }
    }

    private void DealDmg()
    {
        float distance = Vector3.Distance(player.position, transform.position);

        // The test is strict here but inclusive in IsPlayerInRange, so a player exactly at
        // impactRange is pushed but not damaged.
        if (distance < impactRange)
        {
            playerHP.SetCurrentValue(dmg);
            // float.MaxValue is passed as the hit size rather than dmg, so SetHitReaction gets the
            // largest value it can.
            playerAction.SetHitReaction(float.MaxValue);// go flight reaction
        }
    }

    private IEnumerator Summon()
    {
        int monsterCount = 0;
        while (monsterCount < maxNumber)
        {

            yield return new WaitForSeconds(delay);
            // The delay applies only before the first monster: with delay 1, interval 2 and
            // maxNumber 3, monsters appear at 1, 3 and 5 seconds.
            delay = 0;

            // Float Random.Range includes both ends, so monsters land from 0 to summonRange ahead
            // of the sludge on Z.
            float posZ = Random.Range(0, summonRange) + transform.position.z;

            // X is fixed at world 0 rather than the sludge's X, and Y is raised half a unit.
            Vector3 summonPos = new Vector3(0, transform.position.y + 0.5f, posZ);

            GameObject go = Instantiate(monster, summonPos, Quaternion.identity);
            go.transform.position = summonPos;
           

            List<MonoBehaviour> monoBehaviours = new List<MonoBehaviour>(go.GetComponents<MonoBehaviour>());

            monoBehaviours.ForEach(item => {

                // Every script on the monster except SinkDown is enabled, which also runs their
                // OnEnable methods.
                if (item != go.GetComponent<SinkDown>())
                    item.enabled = true;
            });
            

            DisplayDmgText displayDmgText = go.transform.Find("Canvas/HPPanel").GetComponent<DisplayDmgText>();

            displayDmgText.enabled = true;

            // The player is assigned only after the scripts were enabled, so MeleeAtk and RangeAtk
            // are initialized again to cache the player's components.
            go.GetComponent<EnemyBrain>().player = player;
            go.GetComponent<MeleeAtk>().Initialize();
            RangeAtk rangeAtk = go.GetComponent<RangeAtk>();

            if (rangeAtk != null)
                rangeAtk.Initialize();

            monsterCount++;

            yield return new WaitForSeconds(interval);
        }

    }
}
