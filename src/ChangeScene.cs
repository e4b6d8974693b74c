/*
 * Loads the scene with the given build index, replacing the open scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ChangeScene : MonoBehaviour
{
    public void changeToScene(int sceneIndex)
    {
        SceneManager.LoadScene(sceneIndex);
    }
}
