using UnityEngine;

/// <summary>
/// A shuriken that flies out range units, turns back and travels 2×range, then is destroyed, or is
/// destroyed earlier when it reaches the player.
/// </summary>
public class ShurikenControl : MonoBehaviour
{
    public Vector3 direction;
    public float speed, range, energySteal;
    public Transform caster;
    Vector3 originalPos;
    int phrase; // 0 is starting phrase, 1 is flying positive direction, 2 is flying negative direction
    public bool stagger;

    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Animation>().Play();
        // Uses the root, since the root is what actually moves.
        originalPos = transform.root.position;
        phrase = 0;
    }

    void Update()
    {
        if (Vector3.Distance(originalPos, transform.position) <= range)
        {
            // Still inside range: keep moving along direction.
            transform.root.position += direction * speed * Time.deltaTime;

            if (phrase == 0)
                phrase = 1;
        }
        else if (phrase == 1)
        {
            // negate direction
            direction *= -1;

            // change the phrase back
            phrase = 2;

            // re-assign start position by its current position
            originalPos = transform.root.position;

            // double the range
            range *= 2;
        }
        else
        {
            // Past range on the way back, or in phase 0: destroy the whole object.
            Destroy(transform.root.gameObject);
        }

    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Enemy")
        {
            EquipmentControl casterEquipment = caster.GetComponent<EquipmentControl>();
            float dmg = other.GetComponent<CharacterProperties>().CalculateDmgWillTake(caster, null, Vector3.zero, casterEquipment.GetCombineDamageList());
            // A shuriken hit does a third of the full weapon damage.
            other.GetComponent<Health>().SetCurrentValue(dmg / 3);
            caster.GetComponent<Energy>().SetCurrentValue(-energySteal);

            if (stagger)
                other.GetComponent<EnemyBrain>().SetHitReaction();
        }

        // Only catches on the return trip, so it never vanishes while leaving the caster.
        if (phrase == 2 && other.tag == "Player")
        {
            Destroy(transform.root.gameObject);
        }
    }

}
