using UnityEngine;

/*--------------------------------------------------------------
- DROP EXP: TO THE PLAYER
- DROP ITEM: SPAWN IN THE WORLD OR TO PLAYER
-----------------------------------------------------------------*/
public abstract class Drop : MonoBehaviour
{
    protected EnemyBrain brain;

    public abstract void DropObject();

    public abstract void AttachToPlayer();

    // Start is called before the first frame update
    void Start()
    {
    }

}
