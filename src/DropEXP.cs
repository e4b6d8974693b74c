using UnityEngine;

public class DropEXP : Drop
{
    public float exp;

    void Awake()
    {
        brain = GetComponent<EnemyBrain>();
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }



    public override void DropObject()
    {
        // NOT NECESSARY
    }

    public override void AttachToPlayer()
    {
        // The amount is passed to Exp.SetCurrentValue on the player that the brain points at.
        brain.player.GetComponent<Exp>().SetCurrentValue(exp);
    }
}
