/*
 * When this herb object is destroyed, it adds one to the listener's herb count.
 */
using UnityEngine;

public class Quest1GetHerb : MonoBehaviour
{
    public Quest1Listener listener;
    public QuestContainer container;
    void Start()
    {
        
    }

    private void OnDestroy()
    {
        listener.Herb++;
    }
}
