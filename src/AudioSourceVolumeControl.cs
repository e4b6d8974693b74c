/*
 * Gates an AudioSource by the player's distance each frame: within range it plays at the set
 * volume, otherwise it is muted.
 */
using UnityEngine;

public class AudioSourceVolumeControl : MonoBehaviour
{
    public Transform player;
    public float volume;
    public float range;

    private AudioSource audioSource;

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    void Start()
    {
        // Caps volume at 1, the AudioSource maximum.
        if (volume > 1) volume = 1;
    }

    // Update is called once per frame
    void Update()
    {
        if (Vector3.Distance(player.position, transform.position) <= range)
            audioSource.volume = volume;
        else
            audioSource.volume = 0;

    }

    // debug
    private void OnDrawGizmosSelected()
    {
        // Draws the audible range around the object when it is selected in the editor.
        DebugExtension.DrawCircle(transform.position, Color.green, range);
    }

}
