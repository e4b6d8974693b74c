/*
 * Serializable quest data: name, ordered nodes, UI object, completion flag and reward objects.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Quest
{
    public string questName;
    public List<QuestNode> questNodes;
    public GameObject questUI;
    public bool isDone;
    public List<GameObject> rewardItem;
}
