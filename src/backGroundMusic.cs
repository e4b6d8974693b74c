/*
 * Switches the camera's music between a normal and a combat track depending on how close the
 * player is to this object. The distance is checked every quarter second. Coming within
 * changeRange fades out and starts combatMusic, and moving beyond keepRange fades back to
 * normalMusic. The player is taken from EnemyBrain in Awake, so it must be set before then.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class backGroundMusic : MonoBehaviour
{
    private Transform player;
    float fadeOutTime = 0.25f;

    AudioSource aux;
    public GameObject camara;
    public AudioClip normalMusic;
    public AudioClip combatMusic;
    public float changeRange;
    public float keepRange;

    void Awake()
    {
        player = GetComponent<EnemyBrain>().player;

        aux = camara.GetComponent<AudioSource>();
    }

    void Start()
    {
        StartCoroutine(SlowUpdate());
    }


    // Update is called once per frame
    void Update()
    {   
    }

    private IEnumerator SlowUpdate()
    {
        bool playingBossMusic=false;
        while (true)
        {
            float distance = Vector3.Distance(player.position, transform.position);

            // Two thresholds keep the music from flickering: with changeRange 10 and keepRange 15
            // it changes below 10, returns above 15 and holds in between.
            if (distance < changeRange && !playingBossMusic)
            {
                playingBossMusic=true;

                // Waiting on the fade pauses the check loop until the old track is silent.
                yield return StartCoroutine(FadeOut(aux, fadeOutTime));

                aux.clip = combatMusic;
                aux.Play();


            }
            else if (distance > keepRange & playingBossMusic)
            {
                playingBossMusic = false;
                yield return StartCoroutine(FadeOut(aux, fadeOutTime));
                aux.clip = normalMusic;
                aux.Play();


            }

            yield return new WaitForSeconds(0.25f);
        }
    }

    private IEnumerator FadeOut(AudioSource audioSource, float FadeTime)
    {
        float startVolume = audioSource.volume;

        while (audioSource.volume > 0)
        {
            // The volume drops by startVolume every FadeTime seconds, so from 1 with FadeTime 0.25
            // it reaches 0 after about a quarter second of frames.
            audioSource.volume -= startVolume * Time.deltaTime / FadeTime;

            yield return null;
        }

        audioSource.Stop();
        // Restoring the volume after stopping lets the next clip play at the earlier level.
        audioSource.volume = startVolume;
    }

}
