/*
 * Throws a shuriken from ActionControl's throwPoint once per state entry, when the cycle position
 * reaches start, giving it the thrower as caster and the thrower's facing as its direction. Entry
 * marks the character as attacking and stops AtkControl's attack-style reset. Only the state whose
 * sequenceIndex is 3 ends the combo on exit, so earlier throws leave the attack running for the
 * next one.
 */
using UnityEngine;

public class ThrowShurikenBehaviour : StateMachineBehaviour
{
    public int sequenceIndex;
    public float start;
    public GameObject shuriken;
    public Vector3 rotation;

    private bool isDone;
    private Transform throwPoint;
    private AtkControl atkControl;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
    {
        isDone = false;
        throwPoint = animator.GetComponent<ActionControl>().throwPoint;
        animator.GetComponent<ActionControl>().SetAtking(true);
        atkControl = animator.GetComponent<AtkControl>();
        atkControl.StopAtkStyleReset();
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
    {
        float currentTime = animatorStateInfo.normalizedTime - (int)(animatorStateInfo.normalizedTime);

        // No shuriken is thrown when the prefab is unset.
        if (!isDone && shuriken != null && currentTime >= start)
        {
            // The spawn rotation comes from the inspector Euler angles, not from facing. The
            // travel direction is assigned separately below.
            GameObject thrownShuriken = Instantiate(shuriken, throwPoint.position, Quaternion.Euler(rotation));
            // The control is searched in children too, so it may sit on a child of the spawned
            // prefab.
            ShurikenControl control = thrownShuriken.GetComponentInChildren<ShurikenControl>();
            control.caster = animator.transform;
            control.direction = animator.transform.forward;
            isDone = true;
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
    {
        // On the last throw this clears Atk and AirAtk, advances AtkControl's combo index and
        // releases the attacking flag.
        if (sequenceIndex == 3)
        {
            animator.SetInteger("Atk", 0);
            animator.SetInteger("AirAtk", 0);
            animator.GetComponent<AtkControl>().IncreaseAtkIndex();

            ActionControl action = animator.GetComponent<ActionControl>();
            action.SetAtking(false);
        }
    }

}
