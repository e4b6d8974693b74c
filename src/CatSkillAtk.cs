/*
 * Runs an endless loop, started from Start, that every atkRate seconds looks for objects tagged
 * Enemy within atkRange of this transform. When at least one is found, it turns toward the
 * CatBehavior's player on the horizontal plane and casts the first SkillManager skill. Awake
 * caches both components before Start begins the loop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CatSkillAtk : MonoBehaviour
{
    public float atkRange;
    public float atkRate;

    public Transform atkPoint;

    private SkillManager skillManager;
    private CatBehavior catBehaviour;

    void Awake()
    {
        skillManager = GetComponent<SkillManager>();
        catBehaviour = GetComponent<CatBehavior>();
    }

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(CatAtk());
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    IEnumerator CatAtk()
    {
        while(true)
        {
            // Get list of enemies in attack range
            List<Transform> enemiesInRange = new List<Transform>(GetEnemiesInRange());

            if(enemiesInRange.Count > 0)
            {
                Vector3 lookAtPos = catBehaviour.player.position;
                // Matching our own height keeps LookAt to a turn about the vertical axis, so the
                // model never tilts.
                lookAtPos.y = transform.position.y;
                transform.LookAt(lookAtPos);
                (skillManager.skills[0] as Skill_IceScatterSphere).ExecuteSkill();
            }

            yield return new WaitForSeconds(atkRate);
        }
    }

    List<Transform> GetEnemiesInRange()
    {
        List<GameObject> detectedObjects = new List<GameObject>(GameObject.FindGameObjectsWithTag("Enemy"));
        List<Transform> enemiesInRange = new List<Transform>();

        detectedObjects.ForEach(item =>
        {
            // Distance is measured in 3D, so height counts toward atkRange; an enemy exactly at
            // atkRange is included.
            if ((Vector3.Distance(item.transform.position, transform.position) <= atkRange))
                enemiesInRange.Add(item.transform);
        });

        return enemiesInRange;
    }

    private void OnDrawGizmosSelected()
    {
        DebugExtension.DrawCircle(transform.position, Color.red, atkRange);
    }
}
