/*
 * Holds a character's hit points: SetCurrentValue takes damage or heals and reports death to the
 * enemy brain or the action control.
 */
using UnityEngine;

public class Health : BarProgress
{
    public bool isInvincible;

    CharacterProperties stat;
    EnemyBrain brain;
    ActionControl action;

    bool isCrit;

    // Use this for initialization
    void Awake()
    {
        stat = GetComponent<CharacterProperties>();
        brain = GetComponent<EnemyBrain>();
        action = GetComponent<ActionControl>();
    }

    // Use this for initialization
    void Start()
    {
        Initialize();
    }

    void Update()
    {
        // Max HP is reread every frame so stat changes apply at once; current HP is not rescaled.
        MaxValue = stat.GetMaxHP();
    }

    public override void Initialize()
    {
        MaxValue = stat.GetMaxHP();
        CurrentValue = MaxValue;
    }

    public override void SetCurrentValue(float value)
    {
        if (!isInvincible)
        {
            CurrentValue -= value;

            if (CurrentValue > MaxValue)
                CurrentValue = MaxValue;

            // At zero or below, an object with an EnemyBrain dies through it and any other through
            // ActionControl; isInvincible skips all of this.
            if (CurrentValue <= 0)
            {
                if (brain != null)
                    brain.SetDead();
                else
                    action.SetDead();
            }
        }
    }

    public override void ResetCurrentValue()
    {
        SetCurrentValue(-MaxValue);
    }

    /// <summary>
    /// Reads the crit flag set through IsCrit and clears it, so each crit is reported once.
    /// </summary>
    public void GetIsCrit(out bool isCrit)
    {
        isCrit = this.isCrit;
        this.isCrit = false;
    }

    public bool IsCrit { set { isCrit = value; } }
}
