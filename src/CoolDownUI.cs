/*
 * Shows a skill's cooldown each frame. It reads the remaining and full cooldown from SkillManager,
 * fills the shade image by their ratio and prints the remaining time. Both the fill and the text
 * are cleared once the remaining time is zero or less.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CoolDownUI : MonoBehaviour
{
    public SkillManager skill;
    public Skill.SkillName skillName;
    public TextMeshProUGUI cdText;
    public Image shade;

    // Start is called before the first frame update
    void Start()
    {
        cdText.SetText("");
        shade.fillAmount = 0;
    }

    private void Awake()
    {
  
    }

    // Update is called once per frame
    void Update()
    {
        float currentCD = skill.CurrentCDSkill(skillName);
        float actualCD = skill.ActualCDSkill(skillName);

        if (currentCD > 0.0f)
        {
            // For example, 3 of 10 seconds left gives a fill of 0.3. "F0" rounds the text to a
            // whole number, so 2.6 shows as "3".
            shade.fillAmount = currentCD / actualCD;
            cdText.SetText(currentCD.ToString("F0"));
        }
        else
        {
            cdText.SetText("");
            shade.fillAmount = 0;
        }

    }

}
