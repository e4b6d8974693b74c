/*
 * Drives the first quest's steps. Herbs report pickups through the Herb property, which writes
 * progress such as 3/5 into the first node of the first quest and advances the quest once the
 * target is reached. A coroutine polls every updateRate seconds until that node is done and the
 * interaction trigger reports an interaction; it then disables the trigger, starts conversation 2
 * and advances the quest.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Quest1Listener : QuestListener
{
    public int maxHerb;
    public List<GameObject> herbs;
    private int herb;
    private bool herbGather;
    private QuestContainer questContainer;

    public GameObject questIcon;

    public float updateRate;

    private void Awake()
    {
        questContainer = GetComponent<QuestContainer>();
    }

    /// <summary>
    /// Start and OnEnable both stop coroutines before starting SlowUpdate, so only one polling loop
    /// runs.
    /// </summary>
    void Start()
    {
        StopAllCoroutines();
        // Set through the property so the progress text shows 0/maxHerb from the start.
        Herb = 0;
        herbGather = false;
        herbs.ForEach(item => item.SetActive(true));
        questIcon.SetActive(false);
        StartCoroutine(SlowUpdate());
    }

    IEnumerator SlowUpdate()
    {
        while (true)
        {
            if (questContainer.quests[0].questNodes[0].isDone && GetComponent<InteractionTrigger>().IsInteracted)
            {
                GetComponent<InteractionTrigger>().enable = false;
                GetComponent<InteractionTrigger>().enabled = false;
                GetComponent<DialogManager>().StartConversation(2);
                questContainer.NextNode(questName);
                break;
            }
            yield return new WaitForSeconds(updateRate);
        }
    }

    public int Herb
    {
        get
        {
            return herb;
        }

        set
        {
            herb = value;
            questContainer.quests[0].questNodes[0].progress = herb + "/" + maxHerb;
            questContainer.UpdateProgress(questContainer.quests[0].questName);
            // Reaching maxHerb advances the quest once; extra herbs only change the count.
            if (herb >= maxHerb && !herbGather)
            {
                herbGather = true;
                questContainer.NextNode(questContainer.quests[0].questName);
            }
        }
    }

    private void OnEnable()
    {
        StopAllCoroutines();
        StartCoroutine(SlowUpdate());
    }
}
