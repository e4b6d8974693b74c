/*
 * Shows NPC lines in a conversation panel using coroutines. The first sequence steps through the
 * first normalTextNumber entries of dialogs, holding each for its lifeTime, and leaves the panel
 * open after the last one. The indexed sequence shows a single entry and then hides the panel.
 * Each start or stop first stops all coroutines on this component, so only one sequence ever runs.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DialogManager : MonoBehaviour
{
    [System.Serializable]
    public struct Dialog
    {
        public string dialog;
        public float lifeTime;
    }

    public GameObject conversationUI;
    public GameObject conversationAvatar;
    public RenderTexture texture;
    public TextMeshPro text;
    public List<Dialog> dialogs;
    public int normalTextNumber;

    private void Start()
    {

    }

    IEnumerator DisplayDialogs()
    {
        // Starts at -1 because the index is incremented before display, so entry 0 shows first.
        // For example, normalTextNumber 3 shows entries 0, 1 and 2. normalTextNumber must not
        // exceed dialogs.Count.
        int index = -1;
        while (index < normalTextNumber - 1)
        {
            // The avatar image is pointed at texture again before each line.
            conversationAvatar.GetComponent<RawImage>().texture = texture;

            index++;
            text.SetText(dialogs[index].dialog);

            yield return new WaitForSeconds(dialogs[index].lifeTime);
        }

    }

    IEnumerator DisplayDialogs(int index)
    {
        // The break makes this body run once: show the line, wait its lifeTime, then hide the
        // panel.
        while (true)
        {
            conversationAvatar.GetComponent<RawImage>().texture = texture;

            text.SetText(dialogs[index].dialog);

            yield return new WaitForSeconds(dialogs[index].lifeTime);

            conversationUI.SetActive(false);
            break;
        }

    }

    public void StartConversation()
    {
        StopAllCoroutines();
        conversationUI.SetActive(true);
        StartCoroutine(DisplayDialogs());
    }

    public void StartConversation(int index)
    {
        StopAllCoroutines();
        conversationUI.SetActive(true);
        StartCoroutine(DisplayDialogs(index));
    }

    public void StopConversation()
    {
        // Stopping the running sequence keeps it from changing the text once the panel is hidden.
        StopAllCoroutines();
        conversationUI.SetActive(false);
    }

}
