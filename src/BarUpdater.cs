/*
 * Base for slider bars: Awake caches the Slider on the same object, and subclasses fill in
 * UpdateSlider, which SlowUpdate repeats every updateRate seconds once it is started as a
 * coroutine.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
public abstract class BarUpdater : MonoBehaviour
{
    public float updateRate;
    public TextMeshProUGUI text;
    protected Slider slider;

    void Awake()
    {
        slider = GetComponent<Slider>();
    }
    void Start()
    {
        
    }

    public IEnumerator SlowUpdate()
    {
        while(true)
        {
            UpdateSlider();
            yield return new WaitForSeconds(updateRate);
        }
    }

    public abstract void UpdateSlider();
}
