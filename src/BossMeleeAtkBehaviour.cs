/*
 * Times a boss's melee attack state against its animation, keying slash effects, damage windows
 * and camera shake to the fraction of the current loop played. On entry the attack counter and the
 * brain's status are reset. Each update plays slashes whose times have passed, deals damage at
 * most once per entry of atkList and enables CameraShake only inside a shake window. On exit it
 * clears the Atk and Hit parameters, turns shake off, sets brain.Attack to 0 and clears the slash
 * container's used list.
 */
using System.Collections.Generic;
using UnityEngine;

public class BossMeleeAtkBehaviour :StateMachineBehaviour
{
    /// <summary>
    /// A window in normalized time within one loop, from 0 to 1, with both start and end inclusive.
    /// </summary>
    [System.Serializable]
    public struct AtkList
    {
        public float start;
        public float end;
    }

    /// <summary>
    /// Names the slash effect to play once the loop passes time.
    /// </summary>
    [System.Serializable]
    public struct SlashAnimationPosition
    {
        public int slashIndex;
        public float time;
    }

    public List<SlashAnimationPosition> slashList;
    public List<AtkList> atkList;
    public List<AtkList> cameraShakeList;

    private int atkIndex;
    public List<AudioClip> sounds;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
    {
        atkIndex = 0;
        EnemyBrain brain = animator.GetComponent<EnemyBrain>();
        brain.resetStatus();
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
    {
        EnemyBrain brain = animator.GetComponent<EnemyBrain>();
        AudioSource audioSource = animator.GetComponent<AudioSource>();
        
        // Only the fraction of normalizedTime is kept, so 2.35 after two loops reads as 0.35.
        float currentTime = animatorStateInfo.normalizedTime - (int)animatorStateInfo.normalizedTime;
     
        if (slashList.Count > 0)
        {
            SlashFXContrainer slashFXContrainer = animator.GetComponent<SlashFXContrainer>();

            slashList.ForEach(item => {
                // PlaySlash is called on every update after item.time, so keeping a slash from
                // replaying is left to SlashFXContrainer, whose used list is cleared on exit.
                if (currentTime >= item.time)
                    slashFXContrainer.PlaySlash(item.slashIndex);    
            });
        }

        //deal dmg blow 
        if (atkList.Count > 0)
        {
            // atkIndex advances one window per hit and is reset only in OnStateEnter, so windows
            // must be listed in time order and each must be wide enough for an update to land
            // inside it; later loops of the state deal no more damage.
            if (atkIndex < atkList.Count)
            {
                if (currentTime >= atkList[atkIndex].start
                    && currentTime <= atkList[atkIndex].end)
                {
                    animator.GetComponent<MeleeAtk>().DealDmg();
                    atkIndex++;
                }
            }
        }


        //handle camer shake
        if (cameraShakeList.Count > 0)
        {
            CameraShake  cameraShake = animator.GetComponent<CameraShake>();
            if(cameraShake!=null)
            {
                // Shake is on only in frames inside some window of cameraShakeList and is switched
                // off in every other frame.
                if (CheckCurrentTimeInTimeRange(currentTime, cameraShakeList))
                    cameraShake.enabled = true;
                else
                    cameraShake.enabled = false;
            }
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
    {
        animator.SetInteger("Atk", 0);
        animator.SetInteger("Hit", 0);
        CameraShake cameraShake = animator.GetComponent<CameraShake>();
        if (cameraShake != null)
            cameraShake.enabled = false;
        // Zero marks no attack in progress; MeleeAtk's SlowUpdate chooses a new attack only then.
        animator.GetComponent<EnemyBrain>().Attack = 0;

        if (slashList.Count > 0)
        {
            SlashFXContrainer slashFXContrainer = animator.GetComponent<SlashFXContrainer>();
            slashFXContrainer.ClearUsedSlashList();
        }
    }

    private bool CheckCurrentTimeInTimeRange( float currentTime,List<AtkList> list)
    {
        for (int i = 0; i < list.Count; i++)
            if (currentTime >= list[i].start
                    && currentTime <= list[i].end)
                return true;

        return false;
    }
}
