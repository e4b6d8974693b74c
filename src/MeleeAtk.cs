/*
 * Gives an enemy its melee attack choice and the hit that follows. A coroutine started in OnEnable
 * wakes at random intervals. When the player is in attackRange and the brain has neither an attack
 * nor a skill running, it picks a random attack number and turns the enemy toward the player.
 * Animation behaviours later call DealDmg at the strike moment, which computes damage from the
 * player's stats and this enemy's equipment, applies it with a hit reaction and, for attacks in
 * pushbackAnims, pushes the player back. Initialize caches the player's components and must run
 * again whenever brain.player is assigned after Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class MeleeAtk : MonoBehaviour
{
    public float minUpdateRate;
    public float maxUpdateRate;
    public float attackRange;
    public int maxAttack;

    /// <summary>
    /// Attack numbers, as stored in brain.Attack, whose hits also push the player away.
    /// </summary>
    public List<int> pushbackAnims;
    public float pushBackPower;
    public float pushbackRange;

    protected EnemyBrain brain;
    protected ActionControl playerAction;
    protected CharacterProperties playerStat;
    protected Health playerHP;
    protected Rigidbody playerRB;

    protected EquipmentControl equipment;
    private SoundManager sound;
    /// <summary>
    /// True while PushBack has enemy-player collisions switched off; OnDestroy reads it.
    /// </summary>
    private bool pushing;

    // Start is called before the first frame update
    void Start()
    {
    }

    //check if player is in attack range and the enemy is not executing atk, if true, pick an attack
    private IEnumerator SlowUpdate()
    {
        // The loop ends once this script is disabled, as at death.
        while (enabled)
        {
            if (playerInAttackRange() && brain.Attack == 0 && brain.Skill == 0)
            {
                brain.resetStatus();
                // Integer Random.Range excludes its upper bound, so adding one yields 1 to
                // maxAttack inclusive: maxAttack 3 gives 1, 2 or 3.
                brain.Attack= Random.Range(1, maxAttack + 1);

                Vector3 lookTarget = brain.player.position;

                // Using the enemy's own height for the target turns it about the vertical axis
                // only, without tilting.
                lookTarget.y = transform.position.y;

                transform.LookAt(lookTarget);
               
            }
            yield return new WaitForSeconds(Random.Range(minUpdateRate, maxUpdateRate));
        }
    }

    private void Awake()
    {
        sound = GetComponent<SoundManager>();
        brain = GetComponent<EnemyBrain>();
        Initialize();
    }

    public bool playerInAttackRange()
    {
        // Reads playerAction, so Initialize must have run with a player. The distance test is
        // strict, so a player exactly at attackRange is out of range.
        if (brain != null && brain.player != null && !playerAction.Dead && !playerAction.isSafe  && Vector3.Distance(transform.position, brain.player.position) < attackRange)
        {
            return true;
        }
        else
            return false;
    }

    /// <summary>
    /// Same test with a range the caller gives, as EnemySkillAtk does with skillRange.
    /// </summary>
    public bool playerInAttackRange(float range)
    {
        if (brain != null && brain.player != null && !playerAction.Dead && !playerAction.isSafe  && Vector3.Distance(transform.position, brain.player.position) < range)
        {
            return true;
        }
        else
            return false;
    }

    public virtual void DealDmg()
    {
        // The range is checked again at the strike, so a player who moved away after the attack
        // was chosen takes no damage.
        if (playerInAttackRange())
        {
            float dmgTaken = playerStat.CalculateDmgWillTake(transform,null,Vector3.zero, equipment.GetCombineDamageList() ,false);

            playerHP.SetCurrentValue(dmgTaken);
            playerAction.SetHitReaction(dmgTaken);
            // brain.Attack still holds the attack being played, because the behaviours reset it to
            // zero only on state exit.
            if (pushbackAnims.Exists(item => item == brain.Attack))
                StartCoroutine(PushBack(playerRB));
            // The clip is the player's own got-hit sound, played through this enemy's
            // SoundManager.
            sound.PlaySound(brain.player.GetComponent<SoundManager>().GetRandomGotHitSound());
        }
    }
    /// <summary>
    /// Pushes along this enemy's forward at the moment of the hit, adding a velocity change of
    /// pushBackPower per second each frame until the player is pushbackRange away.
    /// </summary>
    protected virtual IEnumerator PushBack(Rigidbody itemRb)
    {
        Vector3 pushBackDirection =transform.forward;

        // IgnoreLayerCollision applies to the two whole layers, so while a push runs no AI object
        // collides with any ControllableCharacter.
        Physics.IgnoreLayerCollision(LayerMask.NameToLayer("AI"), LayerMask.NameToLayer("ControllableCharacter"));
        pushing = true;
        while (itemRb != null && enabled)
        {
            itemRb.AddForce(pushBackPower * Time.deltaTime * pushBackDirection, ForceMode.VelocityChange);
            // The push ends when the player reaches pushbackRange, when itemRb is destroyed or
            // when this script is disabled, as at death; collisions come back in every case.
            if (Vector3.Distance(itemRb.position, transform.position) >= pushbackRange)
            {
                break;
            }
            yield return new WaitForEndOfFrame();
        }
        pushing = false;
        Physics.IgnoreLayerCollision(LayerMask.NameToLayer("AI"), LayerMask.NameToLayer("ControllableCharacter"), false);
    }

    private void OnDestroy()
    {
        // An enemy removed mid-push, as a corpse that explodes, gives the collisions back too.
        if (pushing)
            Physics.IgnoreLayerCollision(LayerMask.NameToLayer("AI"), LayerMask.NameToLayer("ControllableCharacter"), false);
    }
    #region Execute at Start

    public void Initialize()
    {
        if (brain.player != null)
        {
            playerAction = brain.player.GetComponent<ActionControl>();
            equipment = GetComponent<EquipmentControl>();
            playerStat = brain.player.GetComponent<CharacterProperties>();
            playerHP = brain.player.GetComponent<Health>();
            playerRB = brain.player.GetComponent<Rigidbody>();
            
        }
       
    }

    /// <summary>
    /// Runs after Awake and on every re-enable; stopping all coroutines first keeps a single
    /// SlowUpdate running.
    /// </summary>
    private void OnEnable()
    {
        StopAllCoroutines();
        sound = GetComponent<SoundManager>();
        brain = GetComponent<EnemyBrain>();
        Initialize();
        StartCoroutine(SlowUpdate());
    }
    #endregion
}
