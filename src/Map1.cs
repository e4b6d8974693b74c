using UnityEngine;

/// <summary>
/// First level; it also hides its tutorial when the level is turned off.
/// </summary>
public class Map1 : Map
{
    public GameObject tutorial;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        UpdateFunction();
    }

    protected override void UpdateFunction()
    {
        base.UpdateFunction();
    }

    /// <summary>
    /// Runs when LevelTransition deactivates this level, so the tutorial does not stay visible in
    /// the next one.
    /// </summary>
    private void OnDisable()
    {
        tutorial.SetActive(false);
    }
}
