/*
 * Moves a projectile from its spawn point along direction at speed, and destroys it once it is
 * farther than range from where it started. On touching the Player it works out damage from the
 * caster's combined equipment damage list and applies it to Health. It may also stagger the
 * player, then spawns impact smoke, plays a got-hit sound and destroys itself.
 */
using UnityEngine;

public class DarkSkullControl : ProjectileControl
{
    public GameObject impactedSmoke;

    private void Start()
    {
        originalPos = transform.position;
        // Turns the projectile to face its travel direction once, at spawn.
        transform.rotation = Quaternion.LookRotation(direction);
    }

    void Update()
    {
        // Range is the straight-line distance from the spawn point, checked every frame before
        // moving.
        if (Vector3.Distance(originalPos, transform.position) <= range)
            transform.position += direction * speed * Time.deltaTime;
        else
        {
            Destroy(gameObject);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            // damage evaluation
            EquipmentControl controller = caster.GetComponent<EquipmentControl>();
            float dmg = other.GetComponent<CharacterProperties>().CalculateDmgWillTake(caster, null, Vector3.zero, controller.GetCombineDamageList());

            other.GetComponent<Health>().SetCurrentValue(dmg);
                
            if (stagger)
                other.GetComponent<ActionControl>().SetHitReaction(1);

            // Impacted Smoke
            Instantiate(impactedSmoke, transform.position, Quaternion.identity);
            SoundManager sound = other.GetComponent<SoundManager>();
            sound.PlaySound(sound.GetRandomGotHitSound());

            Destroy(gameObject);
        }
    }
}
