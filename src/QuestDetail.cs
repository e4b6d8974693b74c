/*
 * Tags a quest UI object with the quest name that QuestManager uses to match its children.
 */
using UnityEngine;

public class QuestDetail : MonoBehaviour
{
    public string questName;

    private void Start()
    {
        
    }
}
