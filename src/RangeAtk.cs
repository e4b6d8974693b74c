/*
 * Gives a ranged enemy its attack choice and its projectile. A coroutine restarted in each
 * OnEnable wakes at random intervals. If the player is within attackRange and no attack is
 * running, it stores a random attack number in the brain and turns the enemy toward the player. At
 * the firing moment rangeAtkBehavior calls SpawnProjectile, which launches a projectile from
 * spawnPoint toward the player's centre point. Initialize must run once brain.player is known,
 * because the range checks read the cached playerAction.
 */
using System.Collections;
using UnityEngine;

public class RangeAtk : MonoBehaviour
{
    public float minUpdateRate;
    public float maxUpdateRate;
    public float attackRange;
    public GameObject projectile;
    public Transform spawnPoint;

    private EnemyBrain brain;
    private ActionControl playerAction;
    public int maxAttack;

    // Start is called before the first frame update
    void Start()
    {
    }

    //check if player is in attack range and the enemy is not executing atk, if true, pick an attack
    IEnumerator SlowUpdate()
    {
        // The loop ends once this script is disabled, as at death.
        while (enabled)
        {
            // Unlike MeleeAtk, a running skill in brain.Skill does not block choosing an attack
            // here.
            if (playerInAttackRange() && brain.Attack ==0 )
            {
                brain.resetStatus();
                // Integer Random.Range excludes its upper bound, so this yields 1 to maxAttack -
                // 1: maxAttack 3 gives 1 or 2.
                brain.Attack = Random.Range(1, maxAttack);
                Vector3 lookTarget = brain.player.position;

                lookTarget.y = transform.position.y;

                transform.LookAt(lookTarget);
            }
            yield return new WaitForSeconds(Random.Range(minUpdateRate, maxUpdateRate));
        }
    }

    private void Awake()
    {
        brain = GetComponent<EnemyBrain>();
        Initialize();
    }

    public bool playerInAttackRange()
    {
        if (brain != null && brain.player != null && !playerAction.Dead && !playerAction.isSafe && Vector3.Distance(transform.position, brain.player.position) < attackRange)
        {
            return true;
        }
        else
            return false;
    }

    /// <summary>
    /// Same test with a range the caller gives, as EnemySkillAtk does.
    /// </summary>
    public bool playerInAttackRange(float range)
    {
        if (brain != null && brain.player != null && !playerAction.Dead && !playerAction.isSafe && Vector3.Distance(transform.position, brain.player.position) < range)
        {
            return true;
        }
        else
            return false;
    }


    public void SpawnProjectile()
    {
        ActionControl actionControl= brain.player.GetComponent<ActionControl>();

        GameObject atk = Instantiate(projectile, spawnPoint.position, Quaternion.identity);

        ProjectileControl atkControl = atk.GetComponent<ProjectileControl>();
        // The projectile gets the attack range as its range and this transform as its caster.
        atkControl.range = attackRange;
        // Aims from the projectile's spawn position, not the enemy's, at the player's centerPoint,
        // as a unit vector.
        atkControl.direction = (actionControl.centerPoint.position -atk.transform.position).normalized;
        atkControl.caster = transform;
    }

    public void Initialize()
    {
        if (brain.player != null)
            playerAction = brain.player.GetComponent<ActionControl>();
        
    }

    /// <summary>
    /// Draws the attack radius in the editor while the enemy is selected.
    /// </summary>
    private void OnDrawGizmosSelected()
    {
        DebugExtension.DrawCircle(transform.position, Color.red, attackRange );
    }

    private void OnEnable()
    {
        StopAllCoroutines();
        StartCoroutine(SlowUpdate());
    }
}
