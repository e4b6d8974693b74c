/*
 * Raises the HellSword blade straight up and hits the player once on contact. Update lifts the
 * blade until it has risen swordMaxHeight from its spawn point, then enables the sword and aura
 * DestroyObject components and turns the collider off. OnTriggerEnter applies dmgList damage and a
 * hit reaction of float.MaxValue, then disables the collider.
 */
using UnityEngine;

public class HellSwordControl : MonoBehaviour
{
    public float swordFlySpeed;
    public float swordMaxHeight;
    public Transform caster;
    public HellSwordInfo skillInfo;
    /// <summary>
    /// Skill_HellSword.ExecuteSkill2 does not set this field or swordDestroy, so both must be
    /// assigned on the prefab.
    /// </summary>
    public DestroyObject auraDestroy;
    public DestroyObject swordDestroy;

    private Vector3 oldPos;
    private BoxCollider boxCollider;

    private void Awake()
    {
        // Cached in Awake, which runs during Instantiate, before Update or any trigger needs the
        // collider.
        boxCollider = GetComponent<BoxCollider>();
    }

    private void Start()
    {
        oldPos = transform.position;
    }

    private void Update()
    {
        if(Vector3.Distance(oldPos, transform.position) < swordMaxHeight)
            transform.position += Vector3.up * swordFlySpeed * Time.deltaTime;
        else
        {
            swordDestroy.enabled = true;
            auraDestroy.enabled = true;
            boxCollider.enabled = false;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Player")
        {
            CharacterProperties playerStat = other.GetComponent<CharacterProperties>();
            float dmgWillTake = playerStat.CalculateDmgWillTake(caster, caster, Vector3.zero, skillInfo.dmgList);

            Health playerHealth = other.GetComponent<Health>();
            playerHealth.SetCurrentValue(dmgWillTake);

            other.GetComponent<ActionControl>().SetHitReaction(float.MaxValue);
            boxCollider.enabled = false;
        }
    }
}
