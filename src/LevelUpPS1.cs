/*
 * Follows the player and, after delayBeforeDmg seconds, damages every target that the player's
 * MeleeAtkControl finds within range. It applies a hit reaction to each target, then enables this
 * effect's DestroyObject.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelUpPS1 : MonoBehaviour
{
    public float delayBeforeDmg;
    public float range;
    public List<WeaponProperties.DmgForEachType> dmgList;
    public Transform player;

    private void Start()
    {
        StartCoroutine(DealDmg());
    }

    private void Update()
    {
        // The null check stops the effect from following, rather than failing, once the player is
        // gone.
        if(player != null)
            transform.position = player.position;
    }

    private IEnumerator DealDmg()
    {
        while(true)
        {
            yield return new WaitForSeconds(delayBeforeDmg);

            player.GetComponent<MeleeAtkControl>().GetTargetInRange(range).ForEach(item =>
            {
                float dmgDeal = item.GetComponent<CharacterProperties>().CalculateDmgWillTake(player, null, Vector3.zero, dmgList);
                item.GetComponent<Health>().SetCurrentValue(dmgDeal);
                item.GetComponent<EnemyBrain>().SetHitReaction();
            });
            GetComponent<DestroyObject>().enabled = true;
        }
    }

    private void OnDrawGizmosSelected()
    {
        // Editor-only preview of the damage radius.
        DebugExtension.DrawCircle(transform.position, Color.red, range);
    }
}
