/*
 * Ignores bar updates; instead, when Display is called, it spawns the level-up audio object and a
 * text object offset by startPosition.
 */
using TMPro;
using UnityEngine;

public class DisplayLevelUpText : DisplayPopUpText
{
    public GameObject levelUpAudio;
    private void Awake()
    {

    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    protected override void UpdateText(BarProgress bar)
    {

    }

    public void Display()
    {
        Instantiate(levelUpAudio, transform.position, Quaternion.identity);
        GameObject temp = Instantiate(textObj, transform.TransformPoint(startPosition), Quaternion.Euler(0, -90, 0));
    }
}
