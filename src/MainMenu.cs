/*
 * Menu buttons that load build scenes 1, 2 and 3 for campaign, options and credits, or quit the
 * application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    public void playCampaign()
    {
        Debug.Log("idk");
         SceneManager.LoadScene(1);
        
    }

    public void openOptions()
    {
        SceneManager.LoadScene(2);
    }

    public void openCredit()
    {
        SceneManager.LoadScene(3);
    }

    public void doquit()
    {
        Application.Quit();
        
    }
}
