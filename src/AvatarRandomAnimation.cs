/*
 * Loops forever from Start, setting the Animator's "AnimationIndex" parameter to a random value
 * every interval seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AvatarRandomAnimation : MonoBehaviour
{
    public int numberOfAnimation;
    public float interval;

    private Animator anim;
    private void Awake()
    {
        anim = GetComponent<Animator>();
    }

    void Start()
    {
        StartCoroutine(ChangeAnimation());
    }
    IEnumerator ChangeAnimation()
    {
        while (true)
        {
            // The int overload of Random.Range excludes its upper bound, so numberOfAnimation 4
            // yields 0 to 3.
            anim.SetInteger("AnimationIndex", Random.Range(0, numberOfAnimation));
            yield return new WaitForSeconds(interval);
        }
    }
}
