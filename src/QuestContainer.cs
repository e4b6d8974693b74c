/*
 * Holds a list of quests and drives them through a QuestManager, matching quests by questName.
 * AssignQuest hands nextQuest over unless a quest with that name is already listed. NextNode marks
 * a quest's first unfinished node done, then either shows the following node or, after the last
 * one, spawns the rewards at the player, marks the quest done and removes it from the manager.
 */
using System.Collections.Generic;
using UnityEngine;

public class QuestContainer : MonoBehaviour
{
    public QuestManager questManager;

    public List<Quest> quests;

    private Quest nextQuest;

    private void Start()
    {
        // The list must hold at least one quest, since indexing an empty list throws.
        nextQuest = quests[0];
    }

    public Quest NextQuest
    {
        get => nextQuest;
        set => nextQuest = value;
    }

    public void AssignQuest()
    {
        if (nextQuest != null && !questManager.quests.Exists(item => item.questName == nextQuest.questName))
        {
            questManager.AddQuest(nextQuest);
        }
    }

    public void NextNode(string name)
    {
        Quest quest = quests.Find(item => item.questName == name);
        if (quest != null)
        {
            int nextNodeIndex = FindNextNode(quest);
            if (nextNodeIndex >= 0)
            {
                quest.questNodes[nextNodeIndex].isDone = true;
                // With three nodes and the first done, index 1 is marked done and node 2 is shown;
                // once index 2 is marked done, the rewards follow.
                if (nextNodeIndex + 1 < quest.questNodes.Count)
                {
                    questManager.SetQuestUI(name, quest.questNodes[++nextNodeIndex]);
                } 
                else
                {
                    RewardItems(quest);
                    quest.isDone = true;
                    questManager.DeleteQuest(name);
                }
            }
        }
    }

    public void UpdateProgress(string name)
    {
        Quest quest = quests.Find(item => item.questName == name);
        if (quest != null)
        {
            int nextNodeIndex = FindNextNode(quest);
            if (nextNodeIndex >= 0 && nextNodeIndex + 1 < quest.questNodes.Count)
            {
                questManager.SetQuestUI(name, quest.questNodes[nextNodeIndex]);
            }
        }
    }

    private void RewardItems(Quest quest)
    {
        Transform player = GameObject.FindGameObjectWithTag("Player").transform;
        quest.rewardItem.ForEach(item => Instantiate(item, player.position, Quaternion.identity));
    }

    private int FindNextNode(Quest quest)
    {
        return quest.questNodes.FindIndex(item => !item.isDone);
    }
}
