/*
 * Attaches an effect prefab to each equipped weapon while an animation state plays, then hands
 * those copies to their DestroyObject components when the state ends. OnStateEnter resets the
 * spawn flag and finds EquipmentControl. OnStateUpdate spawns the effects once the state's
 * progress passes start. OnStateExit enables DestroyObject on whatever was spawned and clears the
 * Hit parameter.
 */
using UnityEngine;

public class ChargeWeaponFXBehaviour : StateMachineBehaviour
{
    public GameObject weaponFX;
    public float start;

    private EquipmentControl equipment;
    private GameObject leftWeapon;
    private GameObject rightWeapon;
    private bool isSpawned;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
    {
        isSpawned = false;
        equipment = animator.GetComponent<EquipmentControl>();
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
    {
        // This is the fractional part of normalizedTime, which is the progress within the current
        // loop: 2.35 gives 0.35.
        float t = animatorStateInfo.normalizedTime - (int)animatorStateInfo.normalizedTime;

        // isSpawned limits the effect to one spawn per state entry, even if the clip loops and t
        // passes start again.
        if(!isSpawned && t >= start)
        {
            if(equipment.rightWeapon != null)
            {
                rightWeapon = Instantiate(weaponFX, equipment.rightWeapon.position, Quaternion.identity, equipment.rightWeapon);
                // Instantiate gave a world identity rotation; resetting the local rotation aligns
                // the effect with the weapon's own axes instead.
                rightWeapon.transform.localRotation = Quaternion.identity;
            }
            if(equipment.leftWeapon != null)
            {
                leftWeapon = Instantiate(weaponFX, equipment.leftWeapon.position, Quaternion.identity, equipment.leftWeapon);
                leftWeapon.transform.localRotation = Quaternion.identity;
            }
            isSpawned = true;
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
    {
        if(rightWeapon != null)
            rightWeapon.GetComponent<DestroyObject>().enabled = true;
        if(leftWeapon != null)
            leftWeapon.GetComponent<DestroyObject>().enabled = true;
        animator.SetInteger("Hit", 0);
    }
}
