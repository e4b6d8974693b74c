/*
 * Shows the level from stat as text on this object's TextMeshProUGUI, which is fetched in Awake,
 * set at Start and refreshed every frame.
 */
using UnityEngine;
using TMPro;

public class LevelUpdater : MonoBehaviour
{
    public CharacterProperties stat;
    private TextMeshProUGUI playerLevel;

    void Awake()
    {
        playerLevel = GetComponent<TextMeshProUGUI>();
    }

    void Start()
    {
        playerLevel.SetText(stat.CurrentLevel.ToString());
    }

    // Update is called once per frame
    void Update()
    {
        playerLevel.SetText(stat.CurrentLevel.ToString());
    }
}
