/*
 * Moves a projectile in a straight line until it is more than range from its start, then destroys
 * it. If it first enters the player's trigger, it deals damage worked out from the caster's
 * combined equipment damage, can stagger, plays a hit sound and is destroyed.
 */
using UnityEngine;

public class ProjectileControl : MonoBehaviour
{
    public Vector3 direction;
    public float speed;
    public float range;

    public Transform caster;
    public bool stagger;

    protected Vector3 originalPos;

    // Start is called before the first frame update
    void Start()
    {
        originalPos = transform.position;
        // direction must be set and nonzero before Start, because both LookRotation and the
        // movement use it.
        transform.rotation = Quaternion.LookRotation(direction);
    }

    // Update is called once per frame
    void Update()
    {
        // direction is not normalized here, so its length scales the speed: a length of 2 moves
        // twice as fast.
        if (Vector3.Distance(originalPos, transform.position) <= range) transform.position += direction * speed * Time.deltaTime;
        else Destroy(gameObject);
    }


    private void OnTriggerEnter(Collider other)
    {
        // Without a caster there is no equipment to compute damage from, so the projectile passes
        // through the player.
        if(other.tag == "Player" && caster != null)
        {
            EquipmentControl casterEquipment = caster.GetComponent<EquipmentControl>();

            // The player, caster, Health, ActionControl and SoundManager components are all used
            // without null checks.
            float dmg = other.GetComponent<CharacterProperties>().CalculateDmgWillTake(caster, null, Vector3.zero, casterEquipment.GetCombineDamageList(), false);
            other.GetComponent<Health>().SetCurrentValue(dmg);
            if(stagger) other.GetComponent<ActionControl>().SetHitReaction(dmg);

            SoundManager soundManager = other.GetComponent<SoundManager>();
            soundManager.PlaySound(soundManager.GetRandomGotHitSound());

            Destroy(gameObject);
        }
    }
}
