/*
 * Drives one melee attack animation state. On entry it marks the character as attacking, stops
 * AtkControl's attack-style reset, and plays a sword sound. Each frame it matches the state's
 * position within the current cycle against designer-set windows, which trigger slash effects,
 * deal damage and switch camera shake on or off. On exit it clears the Atk and AirAtk parameters,
 * advances AtkControl's combo index and releases the attacking flag. The damage windows are used
 * up in list order, at most one per frame, and atkIndex tracks the next window.
 */
using System.Collections.Generic;
using UnityEngine;

public class AtkBehaviour : StateMachineBehaviour
{
    [System.Serializable]
    public struct AtkList
    {
        /// <summary>
        /// Bounds of a window as a fraction of one animation cycle. Both bounds are inclusive when
        /// compared against the cycle position.
        /// </summary>
        public float start;
        public float end;
    }

    [System.Serializable]
    public struct SlashAnimationPosition
    {
        /// <summary>
        /// Once the cycle position reaches time, SlashFXContrainer.PlaySlash is called with this
        /// index.
        /// </summary>
        public int slashIndex;
        public float time;
    }

    public List<SlashAnimationPosition> slashList;
    /// <summary>
    /// Damage windows. Each one deals damage at most once per state entry.
    /// </summary>
    public List<AtkList> atkList;
    /// <summary>
    /// Camera shake stays enabled while the cycle position is inside any of these windows. Outside
    /// them it is disabled every frame.
    /// </summary>
    public List<AtkList> cameraShakeList;
    /// <summary>
    /// Fallback clip, played on entry when no target is in range.
    /// </summary>
    public AudioClip sound;
    private int atkIndex;
    AtkControl atkControl;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
    {
        // Reset on every entry so the damage windows can hit again.
        atkIndex = 0;

        ActionControl action = animator.GetComponent<ActionControl>();
        action.ResetStatus();
        action.SetAtking(true);

        atkControl = animator.GetComponent<AtkControl>();
        atkControl.StopAtkStyleReset();

        // for sword sound
        AudioSource audio = action.rightSlashSound.GetComponent<AudioSource>();
        audio.Stop();
        List<Transform> tlist = animator.GetComponent<MeleeAtkControl>().GetTargetInRange();

        // When a target is in range, the first target's random got-hit clip replaces the default
        // swing clip, so the sound matches whether the swing lands.
        if (tlist.Count > 0)
            audio.clip = tlist[0].GetComponent<SoundManager>().GetRandomGotHitSound();
        else
            audio.clip = sound;
        audio.Play();
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
    {
        ActionControl action = animator.GetComponent<ActionControl>();
        action.SetAtking(true);

        // Keeps only the fractional part so looping states restart their windows each cycle. For
        // example, normalizedTime 2.35 gives 0.35.
        float currentTime = animatorStateInfo.normalizedTime - (int)(animatorStateInfo.normalizedTime);

        if (slashList.Count > 0)
        {
            SlashFXContrainer slashFXs = animator.GetComponent<SlashFXContrainer>();
            slashList.ForEach((item) =>
            {
                if (currentTime >= item.time)
                    slashFXs.PlaySlash(item.slashIndex);
            });
        }

        if (atkList.Count > 0)
        {
            if (atkIndex < atkList.Count)
            {
                // Only window atkIndex is checked. If no frame lands inside it, it is not used up,
                // and every later window waits behind it for that cycle.
                if (currentTime >= atkList[atkIndex].start && currentTime <= atkList[atkIndex].end)
                {
                    MeleeAtkControl atk = animator.GetComponent<MeleeAtkControl>();
                    atk.DealDmg();
                    atkIndex++;
                }
            }
        }

        if (cameraShakeList.Count > 0)
        {
            CameraShake cam = animator.GetComponent<CameraShake>();
            if (cam != null)
            {
                if (CheckCurrentTimeInTimeRange(currentTime, cameraShakeList))
                    cam.enabled = true;
                else
                    cam.enabled = false;
            }
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
    {
        animator.SetInteger("Atk", 0);
        animator.SetInteger("AirAtk", 0);

        // Shake is forced off here in case the state ends while inside a shake window.
        animator.GetComponent<CameraShake>().enabled = false;
        animator.GetComponent<AtkControl>().IncreaseAtkIndex();

        ActionControl action = animator.GetComponent<ActionControl>();
        action.SetAtking(false);

        if (slashList.Count > 0)
        {
            SlashFXContrainer slashFXs = animator.GetComponent<SlashFXContrainer>();
            slashFXs.ClearUsedSlashList();
        }
    }

    /// <summary>
    /// Returns true when currentTime lies inside any window, with inclusive bounds. For example,
    /// windows [0.2,0.3] and [0.6,0.7] give true for 0.25 and false for 0.5. An empty list gives
    /// false.
    /// </summary>
    private bool CheckCurrentTimeInTimeRange(float currentTime, List<AtkList> list)
    {
        for (int i = 0; i < list.Count; i++)
            if (currentTime >= list[i].start && currentTime <= list[i].end)
                return true;
        return false;
    }

}
