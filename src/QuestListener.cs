/*
 * Holds a questName set in the Inspector and has no behavior of its own.
 */
using TMPro;
using UnityEngine;

public class QuestListener : MonoBehaviour
{
    public string questName;

    private void Start()
    {

    }
}
