using UnityEngine;

/// <summary>
/// Per-level object that watches its two BlockLevel triggers and asks LevelTransition to switch.
/// </summary>
public class Map : MonoBehaviour
{
    public BlockLevel next;
    public BlockLevel previous;
    public LevelTransition levelTransition;
    public Transform startPoint;
    public Transform endPoint;
    public string levelName;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        UpdateFunction();
    }

    protected virtual void UpdateFunction()
    {
        // Next wins when both are set in one frame; the flag is cleared after the switch so it
        // fires only once.
        if (next.isBlock)
        {
            levelTransition.NextLevel();
            next.isBlock = false;
        }

        else if (previous.isBlock)
        {
            levelTransition.PreviousLevel();
            previous.isBlock = false;
        }
    }
}
