/*
 * Handles the player standing in an NPC's trigger zone. It picks a random talk animation and turns
 * on the NPC outline. On the Interact button, or automatically once per visit when forceAuto is
 * set, it enables the QuestListener, starts the dialog sequence and assigns the quest. Leaving the
 * zone clears the talk parameter, the per-visit flag, the dialog and the outline. Both handlers do
 * nothing unless enable is true, which Start sets.
 */
using UnityEngine;

public class InteractionTrigger : MonoBehaviour
{
    public int numOfInteractAnimations;
    public bool forceAuto;
    public bool enable;

    private bool isInteracted;

    private Animator anim;

    public bool IsInteracted { get => isInteracted; set => isInteracted = value; }

    private void Awake()
    {
        anim = GetComponent<Animator>();
    }

    private void Start()
    {
        enable = true;
    }

    private void OnTriggerStay(Collider other)
    {
        if (enable)
        {
            if (other.tag == "Player")
            {
                // Integer Random.Range excludes its upper bound, so numOfInteractAnimations 3
                // gives 1, 2 or 3. A new pick is made only while Talk is 0, so an ongoing choice
                // is kept.
                if (anim.GetInteger("Talk") == 0)
                    anim.SetInteger("Talk", Random.Range(1, numOfInteractAnimations + 1));

                // With forceAuto on, this runs once when the player comes in; leaving the zone
                // clears isInteracted so the next visit starts it again.
                if (Input.GetButtonDown("Interact") || (forceAuto && !isInteracted))
                {
                    isInteracted = true;
                    GetComponent<QuestListener>().enabled = true;
                    GetComponent<DialogManager>().StartConversation();
                    GetComponent<QuestContainer>().AssignQuest();
                }

                // The outline is switched on only if it is off, and it stays on while the player
                // remains in the zone.
                if (!GetComponentInChildren<Outline>().enabled)
                    GetComponentInChildren<Outline>().enabled = true;
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (enable)
        {
            if (other.tag == "Player")
            {
                anim.SetInteger("Talk", 0);
                isInteracted = false;
                GetComponent<DialogManager>().StopConversation();
                GetComponentInChildren<Outline>().enabled = false;
            }
        }
    }
}
