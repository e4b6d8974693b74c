/*
 * Shows the player's melee combo count while it is above zero, and otherwise hides the indicator
 * and clears the text once.
 */
using UnityEngine;
using TMPro;

public class HitSteakControl : MonoBehaviour
{
    public TextMeshProUGUI text;
    public GameObject x;
    public Transform player;
    MeleeAtkControl meleeAtk;

    void Awake()
    {
        // The player object must carry a MeleeAtkControl, or Update fails.
        meleeAtk = player.GetComponent<MeleeAtkControl>();
    }

    void Start()
    {
    }

    void Update()
    {
        if (meleeAtk.getComboCount() > 0)
        {
            x.SetActive(true);
            text.SetText(meleeAtk.getComboCount().ToString());
        }
        else if (x.activeInHierarchy)
        {
            x.SetActive(false);
            text.SetText("");
        }
    }
}
