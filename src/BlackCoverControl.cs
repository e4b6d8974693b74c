/*
 * Fades a UI Image out each time its object is enabled. After waiting delay seconds, it lowers the
 * alpha once per physics step. It then puts the starting color back and deactivates the object, so
 * the next enable starts at full opacity.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BlackCoverControl : MonoBehaviour
{
    public float delay;

    private Color originalColor;
    private Image img;
    private float value;
    private Color color;

    private void Awake()
    {
        img = GetComponent<Image>();
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    IEnumerator Delay()
    {
        yield return new WaitForSeconds(delay);

        StopCoroutine(DelayUpdate());
        StartCoroutine(DelayUpdate());
    }

    IEnumerator DelayUpdate()
    {
        while (true)
        {
            // value starts at 1 in OnEnable, so with a 0.02 fixed timestep the fade takes about 50
            // steps.
            value -= Time.fixedDeltaTime;
            color.a = Mathf.Clamp(value, 0, 1);
            img.color = color;

            if (color.a <= 0)
            {
                // The color is restored before deactivating because OnEnable copies img.color as
                // the starting color next time.
                img.color = originalColor;
                gameObject.SetActive(false);
            }

            yield return new WaitForFixedUpdate();
        }
    }

    private void OnEnable()
    {
        originalColor = img.color;
        color = originalColor;
        value = 1;

        // Stopping earlier coroutines keeps a quick re-enable from running two fades at once.
        StopAllCoroutines();
        StartCoroutine(Delay());
    }
}
