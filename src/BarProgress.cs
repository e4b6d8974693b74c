/*
 * Abstract base for a bar holding a current, minimum and maximum value; subclasses implement how
 * the value is initialized, set and reset.
 */
using UnityEngine;


public abstract class BarProgress : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        minValue = 0;
    }

    private float maxValue;
    private float minValue;
    public float currentValue;

    public float MaxValue
    {
        get { return this.maxValue; }
        set { this.maxValue = value; }
    }
    public float MinValue
    {
        get { return this.minValue; }
        set { this.minValue = value; }
    }

    public float CurrentValue
    {
        get { return this.currentValue; }
        // A value below MinValue is stored as 0, not as MinValue; with MinValue 2, setting 1 gives
        // 0.
        set { this.currentValue = value;
            if (currentValue < minValue)
                currentValue = 0;
        }
    }

    public abstract void Initialize();
    public abstract void SetCurrentValue(float value);
    public abstract void ResetCurrentValue();
}
