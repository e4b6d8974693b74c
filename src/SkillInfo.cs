/*
 * Base asset of a skill's shared data; the audio and effect entries are prefabs that the skills
 * instantiate when cast.
 */
using UnityEngine;
using UnityEngine.UI;


[CreateAssetMenu()]
public class SkillInfo : ScriptableObject
{
    public Image uiImage;
    public GameObject skillPS;
    public Skill.SkillName skillName;

    public float originalCD;
    public GameObject audioClip;

}
