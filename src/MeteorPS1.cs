/*
 * Moves the meteor backwards along its own forward axis each frame. Touching Ground spawns debris
 * below it and destroys the meteor. Touching the Player applies damage from skillInfo's damage
 * list and triggers a hit reaction.
 */
using UnityEngine;

public class MeteorPS1 : MonoBehaviour
{
    public GameObject debris;
    public ParticleSystem fire;
    public float y;
    public float flySpeed;
    public Transform caster;
    public FireMeteorInfo skillInfo;


    void Start()
    {
    }

    void Update()
    {
        // Skill_FireMeteor aims forward from the player toward the spawn point, so moving against
        // forward carries the meteor toward where the player stood at cast time.
        transform.position -= transform.forward * flySpeed * Time.deltaTime;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Ground")
        {
            // The debris spawns y units below the meteor and is rotated -90 degrees about x.
            Vector3 position = new Vector3(transform.position.x, transform.position.y - y, transform.position.z);
            Instantiate(debris, position, Quaternion.Euler(-90, 0, 0));
            Destroy(gameObject);
        }

        // A player hit does not destroy the meteor. It keeps flying until it meets Ground.
        if (other.tag == "Player")
        {
            CharacterProperties stat = other.GetComponent<CharacterProperties>();
            float dmg = stat.CalculateDmgWillTake(caster, caster, Vector3.zero, skillInfo.dmgList);

            Health health = other.GetComponent<Health>();
            health.SetCurrentValue(dmg);
            other.GetComponent<ActionControl>().SetHitReaction(float.MaxValue);
        }
    }
}
