/*
 * Shows a smoothed frame time and FPS in a TextMeshPro label, refreshing every updateRate seconds
 * from a coroutine.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class GameInfo : MonoBehaviour
{
    public float updateRate;
    TextMeshProUGUI text;

    float deltaTime;

    float msec;
    float fps;
    string str;

    void Start()
    {
        text = GetComponent<TextMeshProUGUI>();
        deltaTime = 0f;

        StartCoroutine(SlowUpdate());
    }

    IEnumerator SlowUpdate()
    {
        while (true)
        {
            FPSDisplay();
            yield return new WaitForSeconds(updateRate);
        }
    }

    void FPSDisplay()
    {
        // Moves the average 10% toward each sample; starting at zero, the first reading shows
        // roughly ten times the true FPS.
        deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;
        msec = deltaTime * 1000.0f;
        fps = 1.0f / deltaTime;
        str = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        text.SetText(str);
    }
}
