/*
 * Shared attack logic that steps a combo index atkIndex through 1 to numberOfAtk and writes it
 * into ActionControl's Atk or AirAtk animator parameter. It also finds living enemies in front of
 * the character within atkRange, and DropBox objects within that range. Each advance of the index
 * restarts a timer coroutine that sets the step back to 1 after atkStyleResetTime seconds without
 * another advance. Init caches ActionControl and creates the coroutine list, so it must run before
 * any other method.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AtkControl : MonoBehaviour
{
    public int numberOfAtk;

    public float atkStyleResetTime;
    public float atkRange;

    /// <summary>
    /// Current combo step: 0 right after ResetAtkIndex, otherwise a value from 1 to numberOfAtk.
    /// </summary>
    protected int atkIndex;

    protected ActionControl action;
    protected CapsuleCollider capsuleCollider;

    private List<Coroutine> atkStyleResetCoroutines;

    #region Unity Functions

    private void Awake()
    {
        Init();
    }

    // Start is called before the first frame update
    private void Start()
    {
        atkIndex = 1;
    }

    #endregion Unity Functions

    #region Atk Function

    /// <summary>
    /// A subclass that declares its own Awake hides this class's Awake and must call Init itself.
    /// </summary>
    protected void Init()
    {
        action = GetComponent<ActionControl>();
        capsuleCollider = GetComponent<CapsuleCollider>();
        atkStyleResetCoroutines = new List<Coroutine>();
    }

    /// <summary>
    /// Writes the step number rather than a flag, so each step can map to its own animation; air
    /// attacks use a separate parameter.
    /// </summary>
    public void SetAtk(bool air)
    {
        if (!air)
            action.anim.SetInteger("Atk", atkIndex);
        else
            action.anim.SetInteger("AirAtk", atkIndex);
    }

    public void ResetAtkIndex()
    {
        // Stopping the coroutines cancels a pending reset, so the 0 is not later overwritten with
        // 1.
        StopAllCoroutines();
        atkIndex = 0;
    }

    public void IncreaseAtkIndex()
    {
        // With numberOfAtk 3 the step runs 1, 2, 3, 1; from 0 after ResetAtkIndex it goes to 1.
        atkIndex++;
        if (atkIndex > numberOfAtk)
            atkIndex = 1;
        // Cancels the previous timer before a new one starts, so only the latest advance counts;
        // this also stops any other coroutine running on this component.
        StopAllCoroutines();
        atkStyleResetCoroutines.Add(StartCoroutine(AtkStyleReset()));
    }

    private IEnumerator AtkStyleReset()
    {
        while (true)
        {
            // The loop body runs once: after the wait it sets step 1 and breaks.
            yield return new WaitForSeconds(atkStyleResetTime);
            atkIndex = 1;
            break;
        }
    }

    public void StopAtkStyleReset()
    {
        atkStyleResetCoroutines.ForEach(item => StopCoroutine(item));
        atkStyleResetCoroutines.Clear();
    }

    public List<Transform> GetTargetInRange()
    {
        // Searches all objects tagged Enemy on every call, and each one must carry EnemyBrain.
        var enemies = new List<GameObject>(GameObject.FindGameObjectsWithTag("Enemy"));
        var targetsInRange = new List<Transform>();

        enemies.ForEach(item => {
            if (!item.GetComponent<EnemyBrain>().Dead)
            {
                // Distance is inclusive, and a dot product above 0 keeps only enemies in the front
                // half-space; an enemy exactly to the side gives 0 and is left out.
                if (Vector3.Distance(item.transform.position, transform.position) <= atkRange && Vector3.Dot(transform.forward, (item.transform.position - transform.position).normalized) > 0)
                    targetsInRange.Add(item.transform);
            }
        });
        return targetsInRange;
    }

    /// <summary>
    /// Same test as above, but with a radius given by the caller.
    /// </summary>
    public List<Transform> GetTargetInRange(float range)
    {
        var enemies = new List<GameObject>(GameObject.FindGameObjectsWithTag("Enemy"));
        var targetsInRange = new List<Transform>();

        enemies.ForEach(item => {
            if (!item.GetComponent<EnemyBrain>().Dead)
            {
                if (Vector3.Distance(item.transform.position, transform.position) <= range && Vector3.Dot(transform.forward, (item.transform.position - transform.position).normalized) > 0)
                    targetsInRange.Add(item.transform);
            }
        });
        return targetsInRange;
    }

    public List<Transform> GetDestroyableInRange()
    {
        var destroyables = new List<GameObject>(GameObject.FindGameObjectsWithTag("DropBox"));
        var destroyablesInRange = new List<Transform>();

        destroyables.ForEach(item => {
            // Boxes only need to be within range; no facing test applies.
            if (Vector3.Distance(item.transform.position, transform.position) <= atkRange)
            {
                destroyablesInRange.Add(item.transform);
            }
        });
        return destroyablesInRange;
    }

    #endregion Atk Function

    void OnDrawGizmosSelected()
    {
        DebugExtension.DrawCircle(transform.position, Vector3.up, Color.red, atkRange);
    }
}
