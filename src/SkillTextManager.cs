using TMPro;
using UnityEngine;

/// <summary>
/// Holds only a reference to the skill-name label.
/// </summary>
public class SkillTextManager : MonoBehaviour
{
    public TextMeshProUGUI skillName;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
