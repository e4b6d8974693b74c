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
        float currentCD = skillManager.CurrentCDSkill(skillName);
        // At zero or below, the skill is ready and the text is cleared.
        if (currentCD > 0)
        {
            text.SetText(currentCD.ToString());
        }
        else
            text.SetText("");
    }
}
