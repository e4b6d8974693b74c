/*
 * Moves an ice sphere in a straight line and damages every Enemy-tagged object near it at a fixed
 * rate while it travels. Start records the spawn point and starts the Atk loop. Update moves the
 * sphere until it is more than distance away. Each Atk tick scans with GetEnemiesInRange, applies
 * damage and a hit reaction, then waits atkRate seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IceScatterSphereControl : MonoBehaviour
{
    /// <summary>
    /// Skill_IceScatterSphere does not set this field, so it must come from the prefab.
    /// </summary>
    public IceScatterSphereInfo skillInfo;
    public Vector3 direction;
    public Transform caster;

    private Vector3 originalPos;

    private void Start()
    {
        originalPos = transform.position;

        StartCoroutine(Atk());
    }

    private void Update()
    {
        if (Vector3.Distance(originalPos, transform.position) > skillInfo.distance)
        {
            // Stopping the loop first keeps Atk from running again before the delayed Destroy
            // takes effect.
            StopAllCoroutines();
            Destroy(gameObject);
        }
        else
            transform.position += direction * skillInfo.speed * Time.deltaTime;
    }

    private IEnumerator Atk()
    {
        // The first tick lands at spawn, before any wait. With atkRate 0.5 and 2 seconds of
        // travel, ticks run at about 0, 0.5, 1.0 and 1.5 seconds.
        while(true)
        {
            GetEnemiesInRange().ForEach(item =>
            {
                float dmgDeal = item.GetComponent<CharacterProperties>().CalculateDmgWillTake(caster, null, Vector3.zero, skillInfo.dmgList);
                item.GetComponent<Health>().SetCurrentValue(dmgDeal);
                item.GetComponent<EnemyBrain>().SetHitReaction();
            });
            yield return new WaitForSeconds(skillInfo.atkRate);
        }
    }

    private List<Transform> GetEnemiesInRange()
    {
        List<GameObject> enemies = new List<GameObject>(GameObject.FindGameObjectsWithTag("Enemy"));
        List<Transform> enemiesInRange = new List<Transform>();
        
        enemies.ForEach(item=>
        {
            // Uses full 3D distance, and a target exactly at atkRange is included.
            if(Vector3.Distance(item.transform.position, transform.position) <= skillInfo.atkRange)
                enemiesInRange.Add(item.transform);
        });
        return enemiesInRange;
    }
    
    private void OnDrawGizmosSelected()
    {
        if(skillInfo != null)
            DebugExtension.DrawCircle(transform.position, Color.red, skillInfo.atkRange);
    }
}
