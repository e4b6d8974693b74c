/*
 * Keeps the indicator under the player, at the caster's height plus 0.1, until HellSwordBehavour2
 * disables it.
 */
using UnityEngine;

public class HellSwordCircleControl : MonoBehaviour
{
    public Transform player;
    public Transform caster;
    
    void Start()
    {
        
    }

    void Update()
    {
        Vector3 pos = player.position;
        pos.y = caster.position.y + 0.1f;
        transform.position = pos;
    }
}
