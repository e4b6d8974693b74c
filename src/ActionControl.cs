/*
 * Keeps a character's movement, jump, fall, attack, hit, skill and death state and writes it into
 * Animator parameters, so other components change animation through its setters. FixedUpdate
 * refreshes grounded from a sphere overlap at the transform position. Collision callbacks set
 * sideBlocked while the character touches ground-like or Block objects in the air. ResetStatus
 * clears the sprint, land and fall flags and the Sprint, Fall, Jump, Atk and AirAtk parameters;
 * SetJump, SetFall, SetDead and the stronger hit reactions call it first. Death disables the other
 * MonoBehaviours on the object, and SetRevive turns them back on and refills Health and Energy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ActionControl : MonoBehaviour
{
    public Transform centerPoint;
    public Transform throwPoint;

    public bool grounded;
    /// <summary>
    /// Radius of the sphere around the transform position that GroundCheck tests; the inspector
    /// limits it to 0.1 to 1.
    /// </summary>
    [Range(0.1f, 1f)] public float groundCheckSphereRadius;

    public bool isSafe;
    public LayerMask groundCheckLayer;

    public GameObject textPickupUI;

    private bool sprint;


    private bool land;
    private bool fall;

    /// <summary>
    /// True while touching a Ground, DropBox or Block object without being grounded; any such
    /// contact ending clears it.
    /// </summary>
    private bool sideBlocked;
    private bool atking;
    private bool dead;

    public Animator anim;
    public Rigidbody rb;
    private CapsuleCollider capsuleCollider;

    public GameObject rightFootStep;
    public GameObject leftFootStep;

    public GameObject rightSlashSound;
    public GameObject leftSlashSound;

    /// <summary>
    /// Count of light hit animations; SetHitReaction picks Hit from 1 up to this value inclusive.
    /// </summary>
    public int numOfHitReation;
    /// <summary>
    /// Percent of max health one hit must reach for a light reaction; twice this percent gives the
    /// heavy reaction.
    /// </summary>
    [Range(1f, 50f)] public float hitReactionMissingHP;
    private Health hp;


    public bool Dead { get => dead; set => dead = value; }

    /// <summary>
    /// Caches components in Awake so that anim is set before other components read action.anim in
    /// their Start or Update.
    /// </summary>
    private void Awake()
    {
        anim = GetComponent<Animator>();
        rb = GetComponent<Rigidbody>();
        capsuleCollider = GetComponent<CapsuleCollider>();
        hp = GetComponent<Health>();
    }

    // Start is called before the first frame update
    private void Start()
    {
        ResetStatus();
        Dead = false;
    }

    private void FixedUpdate()
    {
        // Grounded is refreshed every physics step, whatever other state is set.
        grounded = GroundCheck();
        anim.SetBool("Grounded", grounded);
    }

    public void ResetStatus()
    {
        // Because land is cleared here, IsLand is true only from SetLand until the next reset.
        sprint = land = fall = false;
        anim.SetBool("Sprint", false);
        anim.SetBool("Fall", false);
        // ResetTrigger drops a pending Jump so a jump queued before the reset does not fire later.
        anim.ResetTrigger("Jump");
        anim.SetInteger("Atk", 0);
        anim.SetInteger("AirAtk", 0);
    }

    public void SetAtking(bool value)
    {
        atking = value;
    }

    public bool IsAtking()
    {
        return atking;
    }

    public void SetMovement(float value)
    {
        anim.SetFloat("Movement", value);
    }

    public float GetMovement()
    {
        return anim.GetFloat("Movement");
    }

    public void SetSrpint(bool value)
    {
        sprint = value;
        anim.SetBool("Sprint", value);
    }

    public bool IsSprint()
    {
        return sprint;
    }

    /// <summary>
    /// Clears the other action parameters and Hit before firing Jump, so the jump starts from a
    /// neutral animator state.
    /// </summary>
    public void SetJump()
    {
        ResetStatus();
        anim.SetInteger("Hit", 0);
        anim.SetTrigger("Jump");
    }

    public void SetFall(bool value)
    {
        // ResetStatus clears fall, so the new value has to be assigned after it.
        ResetStatus();
        fall = value;
        anim.SetInteger("Hit", 0);
        anim.SetBool("Fall", value);
    }

    public bool IsFall()
    {
        return fall;
    }

    /// <summary>
    /// Unlike the other transitions, landing does not call ResetStatus.
    /// </summary>
    public void SetLand()
    {
        land = true;
        anim.SetInteger("Hit", 0);
        anim.SetTrigger("Land");
    }

    public bool IsLand()
    {
        return land;
    }

    public bool IsSideBlocked()
    {
        return sideBlocked;
    }

    private bool GroundCheck()
    {
        // OverlapSphere already filters by groundCheckLayer; the tag test then counts only Ground
        // or DropBox colliders, so other tags on that layer do not ground the character.
        List<Collider> ColliderList = new List<Collider>(Physics.OverlapSphere(transform.position, groundCheckSphereRadius, groundCheckLayer));
        if (ColliderList.Exists(collider => collider.transform.tag == "Ground" || collider.gameObject.tag == "DropBox"))
            return true;
        else
            return false;
    }

    private bool CheckSided(Vector3 normal, ContactPoint[] contactPoints)
    {
        List<ContactPoint> contactPointsList = new List<ContactPoint>(contactPoints);
        // Unity's Vector3 == tolerates tiny differences, so normals only need to match within
        // about 1e-5.
        return contactPointsList.Exists(point => point.normal == normal);
    }

    public void SetHitReaction(float dmg)
    {
        // Example: with MaxValue 200 and hitReactionMissingHP 10, damage of 40 or more sets Hit to
        // 100, damage from 20 to under 40 picks a random light reaction, and damage under 20
        // leaves Hit unchanged.
        if (dmg >= hp.MaxValue * 2 * hitReactionMissingHP / 100)
        {
            ResetStatus();
            anim.SetInteger("Hit", 100);
        }
        else if (dmg >= hp.MaxValue * hitReactionMissingHP / 100)
        {
            ResetStatus();
            // The int overload of Random.Range excludes its upper bound, so the +1 makes
            // numOfHitReation itself selectable.
            anim.SetInteger("Hit", Random.Range(1, numOfHitReation + 1));
        }
    }

    public void SetHitReaction(int index)
    {
        anim.SetInteger("Hit", index);
    }
    public void SetDead()
    {
        // The dead guard makes repeated calls do nothing, so the sound and the coroutine start
        // once per death.
        if (!dead)
        {
            ResetStatus();
            anim.SetTrigger("Dead");
            Dead = true;
            GetComponent<SoundManager>().PlayDeathSound();
            List<MonoBehaviour> ItemList = new List<MonoBehaviour>(GetComponents<MonoBehaviour>());
            // Every other MonoBehaviour on the object is disabled; this component is skipped and
            // stays enabled.
            ItemList.ForEach(item => { if (item != this) item.enabled = false; });
            StartCoroutine(DeadAnimationWait());
        }
    }

    public void SetSkill(int skillIndex)
    {
        anim.SetInteger("Hit", 0);
        anim.SetInteger("Skill", skillIndex);
    }

    private IEnumerator DeadAnimationWait()
    {
        // After 4 seconds, TeleportToCheckpoint is enabled and Stand Up fires, in that order and
        // on the same frame.
        yield return new WaitForSeconds(4f);
        GetComponent<TeleportToCheckpoint>().enabled = true;
        anim.SetTrigger("Stand Up");
    }

    public void SetRevive()
    {
        Dead = false;
        // All other MonoBehaviours are enabled first, then TeleportToCheckpoint and CameraShake
        // are turned off again, so those two end up disabled after revival.
        List<MonoBehaviour> ItemList = new List<MonoBehaviour>(GetComponents<MonoBehaviour>());
        ItemList.ForEach(item => { if (item != this) item.enabled = true; });
        GetComponent<TeleportToCheckpoint>().enabled = false;
        GetComponent<CameraShake>().enabled = false;
        ResetStatus();
        anim.SetInteger("Hit", 0);
        GetComponent<Health>().Initialize();
        GetComponent<Energy>().Initialize();
    }

    void OnCollisionStay(Collision collision)
    {
        // Called on every physics step of contact; a contact while grounded leaves sideBlocked
        // unchanged.
        if ((collision.gameObject.tag == "Ground" || collision.gameObject.tag == "DropBox") || collision.gameObject.tag == "Block")
        {
            if (!grounded)
                sideBlocked = true;
        }
    }

    void OnCollisionExit(Collision collision)
    {
        // Any ending contact with these tags clears the flag, even if another such contact is
        // still going on.
        if ((collision.gameObject.tag == "Ground" || collision.gameObject.tag == "DropBox") || collision.gameObject.tag == "Block")
        {
            sideBlocked = false;
        }
    }
}
