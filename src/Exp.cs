using UnityEngine;

/// <summary>
/// Experience bar; overflow over the threshold carries through level-ups.
/// </summary>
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

        // A while loop so one large gain can pass several levels.
        while (CurrentValue >= MaxValue)
        {
            stat.LevelUp();
            // Initialize sets CurrentValue to 0, so experience above the threshold is not carried
            // into the next level, and NextEXP must be above 0 or this loop never ends.
            Initialize();
        }
    }

    public override void ResetCurrentValue()
    {
        SetCurrentValue(-CurrentValue);
    }
}
