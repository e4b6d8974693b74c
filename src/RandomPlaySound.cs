/*
 * While enabled, checks every updateRate seconds and plays the AudioSource's clip when it is
 * silent and a roll of 1 to 100 is at most chance. OnEnable stops any earlier loop first, so
 * re-enabling never runs two.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RandomPlaySound : MonoBehaviour
{
    public Transform player;

    public int chance;
    public float updateRate;

    AudioSource audioSource;

    void OnEnable()
    {
        // Stop any coroutines
        StopAllCoroutines();

        // Properties
        audioSource = GetComponent<AudioSource>();

        // Coroutines
        StartCoroutine(SlowUpdate());
    }

    IEnumerator SlowUpdate()
    {
        while (true)
        {
            if (audioSource.isPlaying == false)
            {
                if (UnityEngine.Random.Range(1, 101) <= chance)
                {
                    audioSource.PlayOneShot(audioSource.clip);
                }
            }

            yield return new WaitForSeconds(updateRate);
        }
    }
}
