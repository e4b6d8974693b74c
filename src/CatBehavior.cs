/*
 * Moves a cat toward the player through a per-frame coroutine that picks teleporting, running,
 * walking or idling by distance. Each pass clears all flags first, so one of Idle, Walk or Run,
 * which mirror Animator bools, holds at its end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CatBehavior : MonoBehaviour
{
    private bool idle;
    private bool walk;
    private bool run;

    public float walkSpeed;
    public float runSpeed;
    public float runDistance;
    public float walkDistance;
    public float teleportDistance;
    public GameObject meow;
    public Animator animator;
    public Transform player;
    private Health health;
    private Rigidbody rb;
    private void Awake()
    {
        animator = GetComponent<Animator>();
        rb = GetComponent<Rigidbody>();
        health = player.GetComponent<Health>();
    }
    private void Start()
    {
        //idle~true walk~false run~false 
        StopAllCoroutines();
        resetStatus();
        Idle = true;
        StartCoroutine(SlowUpdate());
    }
    /// <summary>
    /// Clears the flags and Animator bools so no earlier state lingers.
    /// </summary>
    private void resetStatus()
    {
        Idle = false;
        Walk = false;
        Run = false;
        animator.SetBool("Walk", false);
        animator.SetBool("Idle", false);
        animator.SetBool("Run", false);
    }
    public bool Idle
    {
        get { return idle; }
        set
        {
            idle = value;
            animator.SetBool("Idle", value);
        }
    }

    public bool Walk
    {
        get { return walk; }
        set
        {
            walk = value;
            animator.SetBool("Walk", value);
        }
    }

    public bool Run
    {
        get { return run; }
        set
        {
            run = value;
            animator.SetBool("Run", value);
        }
    }
    private void walkToPlayer()
    {
        resetStatus();
        Vector3 lookAtPos = player.position;
        // Keeping the cat's own height makes LookAt turn it only around the vertical axis.
        lookAtPos.y = transform.position.y;
        transform.LookAt(lookAtPos);
        rb.MovePosition(transform.position + transform.forward * walkSpeed * Time.deltaTime);
        Walk = true;
    }
    private void runToPlayer()
    {
        resetStatus();
        Vector3 lookAtPos = player.position;
        lookAtPos.y = transform.position.y;
        transform.LookAt(lookAtPos);
        rb.MovePosition(transform.position + transform.forward * runSpeed * Time.deltaTime);
        Run = true;
    }
    private IEnumerator SlowUpdate()
    {
        while (true)
        {
            float distance = Vector3.Distance(player.position, transform.position);
            resetStatus();


            // The distance is measured before teleport and not recomputed, so a teleport pass
            // still moves on: with teleportDistance 50 and runDistance 10, a distance of 60
            // teleports and then calls runToPlayer.
            if (distance > teleportDistance)
                teleport();
            // Thresholds are checked from far to near; walking is reachable only when walkDistance
            // is below runDistance.
            if (distance > runDistance)
            {
                runToPlayer();
            }
            else if (distance > walkDistance)
            {
                walkToPlayer();
            }
            else
            {
                Idle = true;
            }

            yield return new WaitForEndOfFrame();
        }
    }
    public void teleport()
    {
        // The cat lands 20 units behind the player along z, judged by the sign of
        // player.forward.z; a forward.z of 0 counts as facing negative z.
        Vector3 pos = player.position;
        //weather the player facing 1 or -1
        if (player.forward.z > 0)
            pos.z -= 20;
        else
            pos.z += 20;
        transform.position = pos;
    }
    private void OnEnable()
    {
        // Stopping first keeps a second SlowUpdate loop from running alongside one already
        // started.
        StopAllCoroutines();
        resetStatus();
        Idle = true;
        meow.SetActive(true);
        StartCoroutine(SlowUpdate());
    }
}
