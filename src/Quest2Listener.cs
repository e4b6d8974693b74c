/*
 * Drives the second quest from the girl's object. When the cat first touches her, conversation 1
 * plays and the cat's attack skills are enabled; after that conversation closes, Update spawns a
 * zombie that goes for her. Once that zombie is gone or dead, the quest advances and the herbs
 * appear. Herb pickups fill the fifth node's progress, and when the player touches her with that
 * node done she is healed.
 */
using System.Collections.Generic;
using UnityEngine;

public class Quest2Listener : QuestListener
{
    public Transform spawnZombiePoint;
    public GameObject zombie;
    public Transform player;

    public List<GameObject> herbs;
    public int maxHerb;

    private QuestContainer questContainer;
    /// <summary>
    /// Set when the cat arrives and cleared once the zombie has spawned.
    /// </summary>
    private bool girlGotAtk;
    private int herb;
    private bool herbGather;
    private bool zombieDead;


    private void Awake()
    {
        questContainer = GetComponent<QuestContainer>();
    }

    void Start()
    {
        girlGotAtk = false;
        herb = 0;
        zombieDead = false;
        questContainer = GetComponent<QuestContainer>();
    }

    private void Update()
    {
        if(girlGotAtk && !GetComponent<DialogManager>().conversationUI.activeInHierarchy)
        {
            // The spawned copy replaces the zombie field, so the death check below watches the
            // live instance.
            GameObject zombieCopy = Instantiate(zombie, spawnZombiePoint.position, Quaternion.identity);
            ZombieAtkGirl zombieAtkGirl = zombieCopy.GetComponent<ZombieAtkGirl>();
            zombieAtkGirl.girl = transform;
            zombieAtkGirl.player = player;
            girlGotAtk = false;
            zombie = zombieCopy;
        }

        if(!zombieDead)
        {
            // A destroyed zombie compares equal to null, so either destruction or a Dead, enabled
            // brain ends this check; zombieDead makes it fire once.
            if (zombie == null || (zombie.GetComponent<EnemyBrain>().enabled == true && zombie.GetComponent<EnemyBrain>().Dead))
            {
                girlGotAtk = false;
                zombieDead = true;
                NextNode();
                herbs.ForEach(item => item.SetActive(true));
            }
        }
    }

    public void NextNode()
    {
        // Always advances by the name Quest 2, while the Herb setter uses quests[0].questName.
        questContainer.NextNode("Quest 2");
    }

    private void OnTriggerEnter(Collider other)
    {
        // Cat contact counts only while the third node is unfinished.
        if(other.tag == "Cat" && !(questContainer.quests[0].questNodes[2].isDone))
        {
            GetComponent<InteractionTrigger>().enable = false;
            GetComponent<InteractionTrigger>().enabled = false;
            NextNode();
            GetComponent<DialogManager>().StartConversation(1);
            girlGotAtk = true;

            other.GetComponent<SkillManager>().enabled = true;
            other.GetComponent<CatSkillAtk>().enabled = true;
        }

        if (other.tag == "Player" && questContainer.quests[0].questNodes[4].isDone)
        {
            GetComponent<DialogManager>().StartConversation(2);
            GetComponent<Animator>().SetTrigger("Heal");
            GetComponent<AudioSourceVolumeControl>().enabled = false;
            GetComponent<AudioSource>().enabled = false;
            NextNode();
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
            questContainer.quests[0].questNodes[4].progress = herb + "/" + maxHerb;
            questContainer.UpdateProgress(questContainer.quests[0].questName);
            // Reaching maxHerb advances the quest once; extra herbs only change the count.
            if (herb >= maxHerb && !herbGather)
            {
                herbGather = true;
                questContainer.NextNode(questContainer.quests[0].questName);
            }
        }
    }
}
