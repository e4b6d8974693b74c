/*
 * Base for floating text: subclasses compare current against a bar's value and spawn textObj at
 * startPosition relative to this transform.
 */
using TMPro;
using UnityEngine;

public abstract class DisplayPopUpText : MonoBehaviour
{
    public GameObject textObj;
    public Vector3 startPosition;
    public GameObject character;
    protected float current;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    protected void Initialize(BarProgress bar)
    {
        current = bar.MaxValue;
    }

    protected abstract void UpdateText(BarProgress bar);
}
