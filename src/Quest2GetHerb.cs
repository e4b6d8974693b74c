/*
 * When this herb object is destroyed, it adds one to the Quest 2 listener's herb count.
 */
using UnityEngine;

public class Quest2GetHerb : MonoBehaviour
{
    public Quest2Listener listener;
    public QuestContainer container;

    void Start()
    {

    }

    private void OnDestroy()
    {
        listener.Herb++;
    }
}
