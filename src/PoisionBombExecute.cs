using UnityEngine;

public class PoisionBombExecute : ConsumableExecute
{
    public GameObject bombPS;

    private Transform player;
    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public override void ExecuteItem()
    {
        // The bomb is placed at the player's position; SmokeBomb then fixes its own center there.
        GameObject go = Instantiate(bombPS, player.position, Quaternion.identity);
    }
}
