using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyMovement : MonoBehaviour
{
    private EnemyBrain brain;
    private Vector3 spawnLocation;
    private MeleeAtk atk;

    private ActionControl playerAction;

    public bool canRun;

    // OTHER METHODS RELATED
    public float startChaseRange;
    public float chaseRange;
    public float patrolRange;

    // TIME UPDATE
    public float minUpdateRate;
    public float maxUpdateRate;
    private float updateRate;


    // Start is called before the first frame update
    void Start()
    {
       
    }

    void Awake()
    {
        brain = GetComponent<EnemyBrain>();

        // Remember the spawn location
        spawnLocation = transform.position;
    }

    //-------------------------------------------------------------------------------Other Methods
    /**
    * Check if the Player is in range to chase
    * 
    * Parameters: None
    * return bool Is Player In Start Chase Range
    */
    private bool playerInStartChaseRange()
    {
        // Player must be alive and not in a safe zone
        if (playerAction.Dead == false && playerAction.isSafe == false)
        {
            if (Vector3.Distance(transform.position, brain.player.position) < startChaseRange)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        return false;
    }


    /**
    * Check if the Player is in range to chase
    * 
    * Parameters: None
    * return bool Is Player In  Chase Range
    */
    private bool playerInChaseRange()
    {
        // Player must be alive and not in a safe zone
        if (playerAction.Dead == false && playerAction.isSafe == false)
        {
            if(Vector3.Distance(transform.position, brain.player.position) < chaseRange)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        return false;
    }

    /**
    * Check if the Enemy is allowed to continue the fight
    * 
    * Parameters: None
    * return bool In Spawn Area
    */
    private bool inSpawnArea()
    {
        // Only the z axis is checked, with a 0.25 tolerance.
        if (transform.position.z > spawnLocation.z - 0.25 && transform.position.z < spawnLocation.z + 0.25)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /**
    * If The Enemy Is Far Away From Spawn, then return to spawn
    * 
    * Parameters: None
    * return void
    */
    private void returnToSpawn()
    {
        if (inSpawnArea())
        {
            brain.Idle = true;
        }
        else
        {
            transform.LookAt(spawnLocation);
            brain.Walk = true;
        }
    }

    /**
    * Enemy Walk Around
    * 
    * Parameters: None
    * return void
    */
    private void patrol()
    {
        // Patrol bounds are checked on z only. Outside them the enemy turns back toward its spawn
        // point.
        if (transform.position.z > spawnLocation.z - patrolRange && transform.position.z < spawnLocation.z + patrolRange)
        {
            brain.Walk = true;
        }
        else
        {
            transform.LookAt(spawnLocation);
            brain.Walk = true;
        }
    }

    /**
    * Enemy Walk Towards Player
    * 
    * Parameters: None
    * return void
    */
    private void walkToPlayer()
    {
        brain.resetStatus();

        Vector3 lookAtPos = brain.player.position;
        lookAtPos.y = transform.position.y;
        transform.LookAt(lookAtPos); brain.Walk = true;
    }

    /**
    * Enemy Run Towards Player
    * 
    * Parameters: None
    * return void
    */
    private void runToPlayer()
    {
        brain.resetStatus();

        Vector3 lookAtPos = brain.player.position;
        lookAtPos.y = transform.position.y;
        transform.LookAt(lookAtPos); brain.Run = true;
    }
    //--------------------------------------------------------------------------


    //----------------------------------------------------------------------------COROUTINE
    private IEnumerator SlowUpdate()
    {
        while (true)
        {
            // ---------- UPDATE ---------
            if (brain.Attack == 0 && brain.animator.GetInteger("Hit") == 0)
            {
                // --------- IN CHASE RANGE
                if (playerInChaseRange())
                {
                    // --------- IN START CHASE RANGE
                    if (playerInStartChaseRange())
                    {
                        brain.resetStatus();

                        // ------- RUNNING OR WALKING
                        if (canRun)
                        {
                            runToPlayer();
                        }
                        else
                        {
                            walkToPlayer();
                        }
                    }
                }
                else
                {
                    brain.resetStatus();
                    patrol();
                }
            }

            // updateRate is set just after StartCoroutine, but the first wait is made inside that
            // call, so it still uses the rate from before (0 on the first enable).
            yield return new WaitForSeconds(updateRate);
        }
    }
    //------------------------------------------------------------------------------

    private void OnDisable()
    {
        StopAllCoroutines();
    }

    private void OnDestroy()
    {
        StopAllCoroutines();
    }

    private void OnEnable()
    {
        // Prevent overlapping
        StopAllCoroutines();

        // Setup
        brain = GetComponent<EnemyBrain>();
        // Each enable resets the spawn point to wherever the enemy is now.
        spawnLocation = transform.position;
        brain.Idle = true;
        // The player's ActionControl is looked up here and must exist before the first range
        // check.
        playerAction = brain.player.GetComponent<ActionControl>();

        StartCoroutine(SlowUpdate());
        updateRate = Random.Range(minUpdateRate, maxUpdateRate);
    }

}
