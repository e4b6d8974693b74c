/*
 * Each time the state is entered, spawns the bodyPS object at the character's position with no
 * rotation.
 */
using UnityEngine;

public class PlayDissolve : StateMachineBehaviour
{
    public GameObject bodyPS;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
    {
        Instantiate(bodyPS, animator.transform.position, Quaternion.identity);
    }
}
