/*
 * Animates a dissolve on the character's skinned mesh material. Entry writes 0 to the shader
 * float, and each frame writes alpha clamped to 0..1 and then adds the frame time.
 */
using UnityEngine;

public class DissolveBossBehaviour : StateMachineBehaviour 
{
    public float speed;
    Material mat;
    float alpha;
    
    override public void OnStateEnter(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
    {
       mat = animator.GetComponentInChildren<SkinnedMeshRenderer>().material;
       mat.SetFloat("Vector1_39239706", 0);
    }

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
    {
        // The value is written before alpha grows, so on a first entry it climbs from 0 and
        // reaches 1 about one second in.
        mat.SetFloat("Vector1_39239706", Mathf.Clamp(alpha, 0.0f, 1f));
        alpha += Time.deltaTime;
    }

}
