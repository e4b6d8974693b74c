/*
 * Plays right and left footstep sounds at set points in each walk cycle while the Movement
 * parameter is non-zero. Each foot has a flag so its sound plays once per cycle. Both flags reset
 * together once the cycle wraps back below both step times.
 */
using UnityEngine;

public class MoveSoundFXBehavior : StateMachineBehaviour
{
    public float rFootTime; //percent(normalize) time
    public float lFootTime;

    private bool leftFoot;
    private bool rightFoot;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
    {
        leftFoot = rightFoot = false;
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
    {
        ActionControl action = animator.GetComponent<ActionControl>();
        float currentCycleTime = animatorStateInfo.normalizedTime - (int)(animatorStateInfo.normalizedTime);

        // so the sound wont play when walking in place
        if (animator.GetFloat("Movement") != 0)
        {
            // The flag is set only when the sound actually starts. If the previous step is still
            // playing, the foot retries on later frames of the same cycle.
            if (!rightFoot && currentCycleTime >= rFootTime)
            {
                if (!action.rightFootStep.GetComponent<AudioSource>().isPlaying)
                {
                    action.rightFootStep.GetComponent<AudioSource>().Play();
                    rightFoot = true;
                }
            }

            if (!leftFoot && currentCycleTime >= lFootTime)
            {
                if (!action.leftFootStep.GetComponent<AudioSource>().isPlaying)
                {
                    action.leftFootStep.GetComponent<AudioSource>().Play();
                    leftFoot = true;
                }          
            }

            // Reset once the next cycle starts, before either step time
            if (leftFoot && rightFoot && currentCycleTime < rFootTime && currentCycleTime < lFootTime)
            {
                leftFoot = rightFoot = false;
            }
        }
    }

}
