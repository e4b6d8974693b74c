/*
 * Keeps one level of an ordered list active and moves the player between levels. Start finds the
 * active level, points the player's checkpoint at its start point and shows its name. NextLevel
 * and PreviousLevel step one level, swap which level is active, place the player and update the
 * checkpoint and the name text.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class LevelTransition : MonoBehaviour
{
    public List<GameObject> levels;
    public GameObject blackCover;   
    public Transform player;

    public TextMeshProUGUI text;

    /// <summary>
    /// Index of the active level; NextLevel and PreviousLevel only move it within 0..Count-1.
    /// </summary>
    int index;

    void Start()
    {
        index = GetLevelIndex();
        text.gameObject.SetActive(false);
        player.GetComponent<TeleportToCheckpoint>().checkpoint = levels[index].GetComponent<Map>().startPoint;
        text.SetText(levels[index].GetComponent<Map>().levelName);
        text.gameObject.SetActive(true);
    }

    public void NextLevel()
    {
        // At the last level nothing happens; with three levels, index 2 is the end.
        if (index < levels.Count -1)
        {
            text.gameObject.SetActive(false);
            player.GetComponent<Rigidbody>().isKinematic = true;
            blackCover.SetActive(true);
            levels[index].SetActive(false);

            levels[++index].SetActive(true);

            player.position = levels[index].GetComponent<Map>().startPoint.position;
            player.GetComponent<TeleportToCheckpoint>().checkpoint = levels[index].GetComponent<Map>().startPoint;
            player.GetComponent<Rigidbody>().isKinematic= false;

            text.SetText(levels[index].GetComponent<Map>().levelName);
            text.gameObject.SetActive(true);
        }
    }

    public void PreviousLevel()
    {
        if (index > 0)
        {
            text.gameObject.SetActive(false);
            player.GetComponent<Rigidbody>().isKinematic = true;
            blackCover.SetActive(true);
            levels[index].SetActive(false);

            levels[--index].SetActive(true);

            // Going back puts the player at the previous level's end point, yet the checkpoint
            // still becomes that level's start point.
            player.position = levels[index].GetComponent<Map>().endPoint.position;
            player.GetComponent<TeleportToCheckpoint>().checkpoint = levels[index].GetComponent<Map>().startPoint;
            player.GetComponent<Rigidbody>().isKinematic = false;

            text.SetText(levels[index].GetComponent<Map>().levelName);
            text.gameObject.SetActive(true); 
        }
    }

    int GetLevelIndex()
    {
        return levels.FindIndex(level => level.activeInHierarchy);
    }

}
