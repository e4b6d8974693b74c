/*
 * Tracks experience toward the next level in CharacterProperties and levels up when the bar fills.
 */
using UnityEngine;

public class Exp : BarProgress
{
    CharacterProperties stat;

    // Use this for initialization
    void Awake()
    {
        stat = GetComponent<CharacterProperties>();
    }

    // Use this for initialization
    void Start()
    {
        Initialize();
    }

    public override void Initialize()
    {
        MaxValue = stat.NextEXP;
        CurrentValue = 0;
    }

    public override void SetCurrentValue(float value)
    {
        CurrentValue += value;

        // Loops so one large gain can level up several times; LevelUp runs before NextEXP is
        // reread for the new bar.
        while (CurrentValue >= MaxValue)
        {
            stat.LevelUp();
            CurrentValue -= MaxValue;
            MaxValue = stat.NextEXP;
        }
    }

    public override void ResetCurrentValue()
    {
        SetCurrentValue(-CurrentValue);
    }
}
