/*
 * Moves a slash projectile in a straight line and damages the first player collider it touches.
 * Update advances it until it is range away from where it started, then enables its DestroyObject.
 * OnTriggerEnter applies damage from dmgList at most once.
 */
using UnityEngine;

public class HellFireSlashesPS1 : MonoBehaviour
{
    public HellFireSlashesInfo skillInfo;
    public Vector3 direction;
    public Transform caster;

    private Vector3 oldPos;
    private DestroyObject destroyObject;
    private bool dealDmg;

    private void Start()
    {
        dealDmg = false;
        oldPos = transform.position;
        destroyObject = GetComponentInChildren<DestroyObject>();
    }

    private void Update()
    {
        // With range 10 and flySpeed 20, the projectile moves for about half a second.
        if(Vector3.Distance(oldPos, transform.position) < skillInfo.range)
            transform.position += direction * skillInfo.flySpeed * Time.deltaTime;
        else
            destroyObject.enabled = true;
    }

    private void OnTriggerEnter(Collider other)
    {
        // dealDmg limits the projectile to one hit, even though it keeps flying after it strikes.
        if(!dealDmg)
        {
            if(other.tag == "Player")
            {
                CharacterProperties playerStat = other.GetComponent<CharacterProperties>();
                float dmgWillTake = playerStat.CalculateDmgWillTake(caster, caster, Vector3.zero, skillInfo.dmgList);

                Health playerHealth = other.GetComponent<Health>();
                playerHealth.SetCurrentValue(dmgWillTake);
                dealDmg = true;
            }
        }
    }
}
