/*
 * Plays a character's sounds through one AudioSource, so each new sound stops whatever was
 * playing. Hit sounds are picked at random from soundsWhenHit, and the death clip has its own
 * method.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public List<AudioClip> soundsWhenHit;

    public AudioClip deathSound;

    private AudioSource audioSource;

    public float universalVolume;

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    private void Start()
    {
        // universalVolume is capped at 1 here; values below 0 are left as they are.
        if (universalVolume > 1f)
            universalVolume = 1f;
    }

    public AudioClip GetRandomGotHitSound()
    {
        // Integer Random.Range excludes the count, so any entry can be chosen; an empty list
        // throws.
        return soundsWhenHit[Random.Range(0, soundsWhenHit.Count)];
    }

    public void PlaySound(AudioClip sound)
    {
        audioSource.Stop();
        audioSource.clip = sound;
        audioSource.Play();
    }

    public void PlaySound(AudioClip sound,float volume)
    {
        audioSource.Stop();
        audioSource.clip = sound;
        // The volume stays set after this call, including for later calls of the overload without
        // a volume.
        audioSource.volume = volume;
        audioSource.Play();
    }


    public void PlayDeathSound()
    {
        audioSource.Stop();
        audioSource.clip = deathSound;
        audioSource.Play();
    }
}
