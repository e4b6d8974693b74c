using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Energy bar that refills in steps once the player has stood still for delay seconds.
/// </summary>
public class Energy : BarProgress
{
    public float delay;
    public float regenRate;
    public float interval;
    public GameObject regenPS;

    CharacterProperties stat;
    ActionControl action;
    float timer;
    bool isRegen;

    // Use this for initialization
    void Awake()
    {
        stat = GetComponent<CharacterProperties>();
        action = GetComponent<ActionControl>();
    }

    void Start()
    {
        Initialize();
    }

    // Update is called once per frame
    void Update()
    {
        // Refreshed every frame so equipment or level changes to max energy apply immediately.
        MaxValue = stat.MaxEnergy;

        if (IsPlayerStandStill())
        {
            //player is stand still -> add timer
            if (!isRegen)
                timer += Time.deltaTime;
        }
        else
        {
            //reset timer, stop energy regen
            timer = 0;
            // Any movement cancels a running regen and restarts the idle wait.
            isRegen = false;
            StopAllCoroutines();
        }

        // Once regen starts the timer stays at zero, so it does not restart until regen finishes
        // or the player moves.
        if (timer >= delay)        
        {
            //start energy regen after having delay
            StopAllCoroutines();
            StartCoroutine(Regen());
            isRegen = true;
            timer = 0;
        }
    }

    bool IsPlayerStandStill()
    {
        return action.GetMovement() == 0 && action.anim.GetInteger("Skill") == 0 && !action.IsAtking();
    }

    IEnumerator Regen()
    {
        while (true)
        {
            //stop eneryg regen when current eneryg = max energy
            if (CurrentValue >= MaxValue)
            {
                isRegen = false;
                break;
            }

            //spawn energy regen effect
            Instantiate(regenPS, transform.position, Quaternion.Euler(-90, 0, 0));

            //recover energy and wait for next recover
            SetCurrentValue(-regenRate);
            // Each step adds regenRate, so full refill from zero takes about MaxValue / regenRate
            // steps of interval seconds.
            yield return new WaitForSeconds(interval);
        }       
    }

    public override void Initialize()
    {
        MaxValue = stat.MaxEnergy;
        CurrentValue = MaxValue;
        timer = 0;
        isRegen = false;
    }

    /// <summary>
    /// Positive values spend energy and negative values restore it; only the upper bound is
    /// clamped, so energy can go below zero.
    /// </summary>
    public override void SetCurrentValue(float value)
    {
        CurrentValue -= value;

        //check if current energy larger max energy
        if (CurrentValue > MaxValue)
            CurrentValue = MaxValue;
    }

    public override void ResetCurrentValue()
    {
        SetCurrentValue(-MaxValue);
    }
}
