/*
 * Keeps the active quest list and one UI entry per quest as a child of this transform. AddQuest
 * copies the quest's name and nodes, instantiates its UI, stacks it below earlier entries and
 * shows its first node. SetQuestUI and DeleteQuest find an entry by the name stored in its
 * QuestDetail.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class QuestManager : MonoBehaviour
{
    public List<Quest> quests;

    private float posY;

    private void Awake()
    {
        posY = 0;
    }

    private void Start()
    {

    }

    public void AddQuest(Quest quest)
    {
        Quest temp = new Quest();
        temp.questName = quest.questName;
        // The node list is assigned by reference, so it is shared with the source quest.
        temp.questNodes = quest.questNodes;
        quests.Add(temp);

        GameObject questUI = Instantiate(quest.questUI, transform.position, Quaternion.identity, transform);
        questUI.transform.GetChild(0).GetComponent<TextMeshProUGUI>().SetText(temp.questName);
        questUI.GetComponent<QuestDetail>().questName = temp.questName;
        temp.questUI = questUI;

        RectTransform rect = questUI.GetComponent<RectTransform>();
        // Entries stack downward: with heights of 40, the first is centred 20 below this
        // transform's origin and the second 60 below.
        rect.position = transform.TransformPoint(new Vector3(0, (-rect.rect.height / 2) - posY, 0));

        posY += rect.rect.height;
        questUI.transform.SetParent(transform);
        SetQuestUI(temp.questName, temp.questNodes[0]);
    }

    public void SetQuestUI(string name, QuestNode node)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (child.GetComponent<QuestDetail>().questName == name)
            {
                // Child 0 of an entry holds the title and child 1 the node text, which is
                // requirement followed directly by progress.
                child.GetChild(1).GetComponent<TextMeshProUGUI>().SetText(node.requirement + node.progress);
                break;
            }
        }
    }

    public void DeleteQuest(string name)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (child.GetComponent<QuestDetail>().questName == name)
            {
                quests.Remove(quests.Find(item => item.questName == name));
                Destroy(child.gameObject);
                break;
            }
        }
    }
}

[System.Serializable]
public class QuestNode
{
    public string requirement;

    public string progress;

    public bool isDone;
}
