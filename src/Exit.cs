/*
 * Logs a line and quits the application; Application.Quit does nothing inside the editor.
 */
using UnityEngine;


public class Exit : MonoBehaviour
{
    public void doquit()
    {
        Debug.Log("has quit game");
        Application.Quit();
    }
}
