/*
 * Resets the inherited timer on start, moves the text every frame, and destroys its object when
 * FadeEnd runs.
 */
using UnityEngine;

public class EXPTextControl : DmgTextControl
{
    void Start()
    {
        timer = 0f;
    }

    void Update()
    {
        MoveText();
    }

    void FadeEnd()
    {
        Destroy(gameObject);
    }
}
