/*
 * Holds an enemy's animation state and its death sequence. Idle, Walk, Run, Attack and Skill write
 * their values to Animator parameters, so other components such as EnemyMovement drive animation
 * just by setting them; Dead only records a flag. Awake and OnEnable find the Animator and, when
 * unset, the object tagged Player. SetDead disables the other scripts, freezes physics, hides the
 * UI, grants EXP and spawns loot. It then either swaps in a corpse or plays the death animation.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyBrain : MonoBehaviour
{
    // ************************************************************************
    // STATE
    bool idle;
    bool walk;
    bool run;

    int attack;
    int skill;

    bool dead;



    // *********************************************************************************************************** ANIMATIONS
    public Animator animator;


    // ------------ INIT ------------
    public Transform player;
    public GameObject UI;

   

    // ------------ DEATH ANIM ------------
    public GameObject subCorpse;


    // ------------ BHAVIOUR ------------
    public Transform centerPoint;


    // HIT ANIMATION RELATED
    public int numOfHitReaction;

    // EXPLODE CORPSE
    public int explodeChance;


    // **************************************************************************************
    public bool Idle { get => idle; set { idle = value; animator.SetBool("Idle", value); } }
    public bool Walk { get => walk; set { walk = value; animator.SetBool("Walk", value); } }
    public bool Run { get => run; set { run = value; animator.SetBool("Run", value); } }
    public int Attack { get => attack; set { attack = value; animator.SetInteger("Atk", value); } }
    public bool Dead { get => dead; set { dead = value; } }
    public int Skill { get => skill; set { animator.SetInteger("Skill", value); skill = value; } }
    // ++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++



    void Start()
    {
        // Resetting first leaves Idle as the only state set to true.
        resetStatus();
        Idle = true;
    }

    /// <summary>
    /// Clears the movement flags through their setters and zeroes attack and skill fields directly,
    /// then writes all five Animator parameters so the Animator matches the fields.
    /// </summary>
    public void resetStatus()
    {
        Idle = false;
        Walk = false;
        Run = false;

        attack = 0;
        skill = 0;

        animator.SetBool("Walk", false);
        animator.SetBool("Idle", false);
        animator.SetBool("Run", false);
        animator.SetInteger("Atk", 0);
        animator.SetInteger("Skill", 0);
    }

    void Awake()
    {
        animator = GetComponent<Animator>();

        if (player == null)
            player = GameObject.FindGameObjectWithTag("Player").transform;
    }

    /**
* Set The Enemy To The Dead State (RUN ONLY ONCE)
* 
* Parameters: None
* return void
*/
    public void SetDead()
    {
        // The flag makes every call after the first do nothing.
        if (Dead == false)
        {
            Dead = true;

            // Sounds
            GetComponent<SoundManager>().PlayDeathSound();


            // DISABLE COMPONENTS
            // ----------------- Get all scripts attached to the enemy
            List<MonoBehaviour> scriptList = new List<MonoBehaviour>(GetComponents<MonoBehaviour>());
            scriptList.ForEach(item =>
            {
                // Only this brain and a magePSStop component, if present, stay enabled. DropEXP is
                // switched off here too, and DropEXP() turns it back on before awarding
                // experience.
                if (item != this && item != GetComponent<magePSStop>())
                    item.enabled = false;
            });
            
            // The rigidBody is now kimenatic
            GetComponent<Rigidbody>().isKinematic = true;

            // Disable Capsule Collider
            GetComponent<CapsuleCollider>().enabled = false;

            // Disable Healthbar
            UI.SetActive(false);



            // UNIQUE TO BRAIN
            this.DropEXP();
            GetComponent<DropItem>().SpawnItem();


            // Despawn Item
            if (subCorpse != null && Random.Range(1, 101) <= explodeChance)
            {
                Instantiate(subCorpse, transform.position, transform.rotation);
                // Destroying right away skips the death trigger and SinkDown.
                Destroy(gameObject);
            }
            else
            {
                // Animation
                animator.SetTrigger("Dead");
                GetComponent<SinkDown>().enabled = true;
            }
        }
    }

    /**
    * Drop EXP (RUN ONLY ONCE)
    * 
    * Parameters: None
    * return void
    */
    private void DropEXP()
    {
        DropEXP dropExp = GetComponent<DropEXP>();
        dropExp.enabled = true;
        dropExp.AttachToPlayer();
    }

    public void SetHitReaction()
    {
        resetStatus();
        // The integer Range excludes its upper bound, so the +1 picks 1 to numOfHitReaction.
        // EnemyMovement skips its update while Hit is non-zero.
        animator.SetInteger("Hit", Random.Range(1, numOfHitReaction + 1));
    }

    /// <summary>
    /// Repeats the Awake lookups so a re-enabled enemy has its Animator and player again.
    /// </summary>
    private void OnEnable()
    {
        animator = GetComponent<Animator>();

        if (player == null)
            player = GameObject.FindGameObjectWithTag("Player").transform;
    }
}
