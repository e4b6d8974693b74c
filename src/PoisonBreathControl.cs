/*
 * Damages the player at a fixed interval while they stay inside the breath's trigger. The trigger
 * callbacks set hit. While hit is set, Update counts time, applies dmgList damage each time the
 * count reaches interval, and then resets the count.
 */
using UnityEngine;

public class PoisonBreathControl : MonoBehaviour
{
    public PoisonBreathInfo skillInfo;
    public Transform caster;
    public Transform player;

    private float timer;
    /// <summary>
    /// Public so that PoisonBreathBehaviour can clear it when the breath stops.
    /// </summary>
    public bool hit;
    private BoxCollider boxCollider;

    private void Awake()
    {
        boxCollider = GetComponent<BoxCollider>();
    }

    private void Start()
    {
        timer = 0;
        hit = false;
    }

    private void Update()
    {
        if(hit)
        {
            timer += Time.deltaTime;
            // With interval 0.5, a player inside for 1.2 seconds takes two ticks, at 0.5 and 1.0.
            if(timer >= skillInfo.interval)
            {
                CharacterProperties playerStat = player.GetComponent<CharacterProperties>();
                Health playerHP = player.GetComponent<Health>();
                float playerDamageTaken = playerStat.CalculateDmgWillTake(caster.transform, null, Vector3.zero, skillInfo.dmgList);
                playerHP.SetCurrentValue(playerDamageTaken);
                timer = 0;
            }
        }
        else if(!hit || !boxCollider.enabled)
        {
            // Leaving the trigger drops the partial count, so re-entering waits a full interval
            // again.
            timer = 0;
            hit = false;
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if(other.tag == "Player")
            hit = true;
    }

    private void OnTriggerExit(Collider other)
    {
        if(other.tag == "Player")
            hit = false;
    }
}
