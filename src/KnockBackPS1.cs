/*
 * Damages and pushes back every living enemy near the spawned KnockBack effect, restoring the
 * caster's health for each hit. Start caches the caster's Health and runs DealDmg once. Each
 * target gets damage, a hit reaction and its own PushBack coroutine. The first pushed enemy to
 * reach atkRange from the effect enables the effect's DestroyObject.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class KnockBackPS1 : MonoBehaviour
{
    public KnockBackInfo info;
    public Transform player;

    private Health health;
    private CameraShake cameraShake;

    private void Start()
    {
        health = player.GetComponent<Health>();
        // With no enemy in range no push starts, so the effect ends on its own timer at once.
        if (GetTargetInRange(info.atkRange).Count == 0)
            GetComponent<DestroyObject>().enabled = true;
        DealDmg();
    }

    public List<Transform> GetTargetInRange(float range)
    {
        // Scans all Enemy-tagged objects on each call. Each one must carry an EnemyBrain, whose
        // Dead flag keeps dead enemies out of the list.
        List<GameObject> enemies = new List<GameObject>(GameObject.FindGameObjectsWithTag("Enemy"));
        List<Transform> targetsInRange = new List<Transform>();

        enemies.ForEach(item =>
        {
            if (!item.GetComponent<EnemyBrain>().Dead)
            {
                if (Vector3.Distance(item.transform.position, transform.position) <= range)
                    targetsInRange.Add(item.transform);
            }
            
        });
        return targetsInRange;
    }

    IEnumerator PushBack(Rigidbody itemRb)
    {
        // The push runs along the z axis only, away from the caster. With the caster at z 5 and
        // the enemy at z 3, the enemy is pushed toward -z.
        Vector3 pushBackDirection = itemRb.transform.position.z < player.position.z ? -Vector3.forward : Vector3.forward;
        // The loop ends if the enemy's Rigidbody is destroyed.
        while (itemRb != null)
        {
            // VelocityChange ignores mass. Scaling by deltaTime adds pushBackPower units per
            // second of speed for each second the loop runs.
            itemRb.AddForce(info.pushBackPower * Time.deltaTime * pushBackDirection, ForceMode.VelocityChange);
            if (Vector3.Distance(itemRb.position, transform.position) >= info.atkRange)
            {
                GetComponent<DestroyObject>().enabled = true;
                yield break;
            }
            // Yields once per frame between push steps.
            yield return new WaitForEndOfFrame();
        }
    }

    public void DealDmg()
    {
        GetTargetInRange(info.atkRange).ForEach(item =>
        {
            // The player heals 1 health per enemy hit, up to the maximum.
            health.SetCurrentValue(-1);
            float dmgDeal = item.GetComponent<CharacterProperties>().CalculateDmgWillTake(player, null, Vector3.zero, info.dmgList);
            item.GetComponent<Health>().SetCurrentValue(dmgDeal);
            item.GetComponent<EnemyBrain>().SetHitReaction();
            Debug.Log(item.gameObject + " take damage: " + dmgDeal);
            StartCoroutine(PushBack(item.GetComponent<Rigidbody>()));
        });
    }
}
