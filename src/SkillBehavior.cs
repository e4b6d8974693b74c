/*
 * On entering the state, creates a child object under the animator that plays sound at the set
 * volume and carries a DestroyObject component with a 2-second delay.
 */
using UnityEngine;

public class SkillBehavior : StateMachineBehaviour
{
    public AudioClip sound;
    public float volume;

    GameObject go;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
    {
        // Components added to an inactive object do not run Awake until SetActive(true), so
        // DestroyObject's delay is already assigned by then.
        go = new GameObject();
        go.SetActive(false);
        go.transform.parent = animator.transform;
        AudioSource goAudio = go.AddComponent<AudioSource>();
        goAudio.clip = sound;

        go.AddComponent<DestroyObject>().delay = 2.0f;
        go.SetActive(true);
        AudioSource audio = go.GetComponent<AudioSource>();
        audio.volume = volume;
        audio.Play();
    }
}
