/*
 * Moves one spectral dagger. In phase 0 it homes on its float point, speeding up over time, and
 * reports isAtDest on arrival or after one second. SpectralDaggerPS1 then sets phase 1 and
 * restarts the timer. On the next step it turns toward the direction its guide faced at Start,
 * triples its speed and moves to phase 2, then flies straight once the delay passes. Enemy hits
 * count only from phase 1 on.
 */
using UnityEngine;

public class SpectralDaggerPS2 : MonoBehaviour
{
    public float delay;
    float timer;
    public Transform floatPoint;
    public float moveSpeed;

    public bool isAtDest;
    public Transform guide;
    public GameObject tail;
    public Transform caster;
    public SpectralDaggerInfo info;

    public Vector3 dest;
    float flyDistance;
    int phrase;
    int multiplier;
    float timeout;
    Vector3 flyDirection;

    // Start is called before the first frame update
    void Start()
    {
        timer = 0;
        multiplier = 1;
        isAtDest = false;
        phrase = 0;
        timeout = 1;
        flyDirection = guide.forward;
    }

    void FixedUpdate()
    {
        // The timer counts from Start and is reset at launch, so the delay applies before homing
        // and again before flying.
        timer += Time.deltaTime;

        switch (phrase)
        {
            case 0:
                // Once isAtDest is set, dest stops following floatPoint.
                if (!isAtDest)
                    dest = floatPoint.position;
                break;
            case 1:
                transform.rotation = Quaternion.LookRotation(flyDirection);
                multiplier = 3;
                phrase++;
                break;
        }

        if (timer >= delay)
        {
            // Phase 0 step grows with the timer: moveSpeed 2, timer 0.5 and a 0.02 s step move 0.1
            // units. Phase 2 moves along flyDirection at moveSpeed times 3 per second, and dest is
            // used only for the distance check.
            if (Vector3.Distance(transform.position, dest) > 0)
            {
                if (phrase == 0)
                    transform.position = Vector3.MoveTowards(transform.position, dest, moveSpeed * multiplier * timer * 5 * Time.deltaTime);
                else
                    transform.position = Vector3.MoveTowards(transform.position, transform.position + flyDirection * flyDistance, moveSpeed * multiplier * Time.deltaTime);
            }
            else
            {
                isAtDest = true;
            }

            // The timeout includes the delay: with a delay of 0.3, homing gets at most 0.7 s.
            if (phrase == 0 && timer >= timeout)
                isAtDest = true;
        }
    }

    public void ResetTimer()
    {
        timer = 0;
    }

    public float FlyDistance { get => flyDistance; set => flyDistance = value; }
    public int Phrase { get => phrase; set => phrase = value; }

    void OnTriggerEnter(Collider other)
    {
        // Every trigger entry with an enemy deals damage, so the same enemy can be hit more than
        // once.
        if (other.tag == "Enemy" && phrase >= 1)
        {
            CharacterProperties otherProperty = other.GetComponent<CharacterProperties>();
            float dmg = otherProperty.CalculateDmgWillTake(caster, caster, Vector3.zero, info.dmgList);
            Health otherHealth = other.GetComponent<Health>();
            otherHealth.SetCurrentValue(dmg);
        }
    }
}
