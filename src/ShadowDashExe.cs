/*
 * Runs one shadow dash as a temporary component on the caster. Skill_ShadowDash adds it, and Start
 * re-reads the caster's position and facing, spawns the trail effect and starts the cooldown. A
 * coroutine then moves the Rigidbody forward each physics step, hurting each enemy in range once.
 * When the dash stops, it enables the effect's DestroyObject, marks the skill done, clears the
 * caster's animation values, restores collisions and removes itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class ShadowDashExe : MonoBehaviour
{
    /// <summary>
    /// Set by Skill_ShadowDash.ExecuteSkill right after AddComponent, before Start runs; if it
    /// stays null, Start does nothing and the component is never removed.
    /// </summary>
    public Skill_ShadowDash shadowDash;
    Rigidbody rb;
    SkillManager skillManager;
    ActionControl action;
    CapsuleCollider capsuleCollider;
    void Awake()
    {
        rb = GetComponent<Rigidbody>();
        skillManager = GetComponent<SkillManager>();
        action = GetComponent<ActionControl>();
        capsuleCollider = GetComponent<CapsuleCollider>();
    }
    void Start()
    {

        if (shadowDash != null)
        {
            // Refreshes OldPos and OldDirection, so the dash starts from where the caster stands
            // now and keeps that direction even if the caster turns.
            shadowDash.Initialize();
            shadowDash.SkillObj = Instantiate(shadowDash.skillInfo.skillPS, shadowDash.Caster.GetComponent<ActionControl>().centerPoint.position, Quaternion.identity);

            ShadowDashPS1 ps = shadowDash.SkillObj.GetComponent<ShadowDashPS1>();
            ps.caster = shadowDash.Caster;
            ps.spawnShadowOffset = shadowDash.spawnShadowOffset;

            skillManager.UpdateSkillCurrentCD(Skill.SkillName.ShadowDash);

            StartCoroutine(UpdateCoroutine());
        }
    }
    IEnumerator UpdateCoroutine()
    {
        // Lets the caster pass through bodies on the AI layer during the dash; the matching call
        // with false at the end turns those collisions back on.
        Physics.IgnoreLayerCollision(LayerMask.NameToLayer("AI"), LayerMask.NameToLayer("ControllableCharacter"));

        // target all enemy
        List<GameObject> enemies = new List<GameObject>(GameObject.FindGameObjectsWithTag("Enemy"));

        // dash and deal dmg
        float dashTime = 0f;
        // Example: dashDistance 10 and dashSpeed 20 give a time limit of 0.5 s.
        while (Vector3.Distance(rb.position, shadowDash.OldPos) < shadowDash.dashDistance && dashTime < shadowDash.dashDistance / shadowDash.dashSpeed && !CheckFront())
        {
            // dash
            rb.MovePosition(rb.position + shadowDash.OldDirection * shadowDash.dashSpeed * Time.deltaTime);
            dashTime += Time.deltaTime;

            // deal dmg
            List<GameObject> affectedEnemies = new List<GameObject>();

            // Removes at most one destroyed enemy per step, because Remove of the Find result
            // drops only the first null entry; the null check below covers the rest.
            enemies.Remove(enemies.Find(item => item == null));
            enemies.ForEach(item =>
            {
                if (item != null)
                {
                    float distance = Vector3.Distance(transform.position, item.transform.position);

                    // if distance is closer than dmgRange
                    if (distance <= (shadowDash.skillInfo as ShadowDashInfo).atkRange)
                    {
                        // Each enemy in atkRange is hurt once per dash: it goes into
                        // affectedEnemies here and is taken out of enemies after the walk.
                        CharacterProperties itemProperty = item.GetComponent<CharacterProperties>();
                        float dmg = itemProperty.CalculateDmgWillTake(shadowDash.Caster, shadowDash.Caster, Vector3.zero, (shadowDash.skillInfo as ShadowDashInfo).dmgList);
                        Health itemHealth = item.GetComponent<Health>();
                        itemHealth.SetCurrentValue(dmg);

                        // add affectedEnemies, remove from list when dmg dealed
                        affectedEnemies.Add(item);

                    }
                }
            });
            // The removal has to wait until after ForEach, since List.ForEach throws if the list
            // is changed while it walks.
            affectedEnemies.ForEach(item => enemies.Remove(item));
            // One step per physics tick; the loop ends after dashDistance from OldPos, when a wall
            // blocks the front, or once the time to cover dashDistance has passed (a collider in
            // the way holds the caster back).
            yield return new WaitForFixedUpdate();
        }


        // Enabling DestroyObject also stops ShadowDashPS1 from spawning more afterimages, because
        // its Update checks that flag.
        shadowDash.SkillObj.GetComponent<DestroyObject>().enabled = true;
        // Lets IsSkillReady pass again once the cooldown has also reached 0.
        shadowDash.IsDone = true;

        action.ResetStatus();
        action.anim.SetInteger("Hit", 0);
        GetComponent<Animator>().SetInteger("Skill", 0);

        Physics.IgnoreLayerCollision(LayerMask.NameToLayer("AI"), LayerMask.NameToLayer("ControllableCharacter"), false);

        // Removes only this component, so the next cast adds a fresh one.
        Destroy(this);
    }

    private bool CheckFront()
    {
        // position of ray, ray pass center of player
        Vector3 originPos = action.centerPoint.position;
        // Casts from the body centre along the current facing for half the collider's world-space
        // z size, hitting only the Map layer; a hit ends the dash early.
        Ray ray = new Ray(originPos, transform.forward);

        // distance of ray, half of box sizez
        float rayLength = capsuleCollider.bounds.extents.z;

        // pin pointed obj
        RaycastHit hitMap;
        if (Physics.Raycast(ray, out hitMap, rayLength, 1 << LayerMask.NameToLayer("Map")))
        {
            return true;
        }

        return false;
    }
    void OnCollisionStay(Collision collision)
    {
        // Runs on every physics step of contact while the dash lasts, so SpawnItem can be called
        // several times for the same box.
        if (collision.collider.tag == "DropBox")
        {
            collision.collider.GetComponent<DropBoxControl>().SpawnItem();
        }
    }

}
