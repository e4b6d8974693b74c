using TMPro;
using UnityEngine;

public class SkillCDUpdater : MonoBehaviour
{
    public SkillManager skillManager;
    public Skill.SkillName skillName;
    public TextMeshProUGUI text;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        float CurrentCD = skillManager.CurrentCDSkill(skillName);
        // At zero or below, the skill is ready and the text is cleared.
        if (CurrentCD > 0)
        {
            text.SetText(CurrentCD.ToString());
        }
        else
            text.SetText("");
    }
}
