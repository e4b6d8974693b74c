using UnityEngine;

public class ExitGame : MonoBehaviour
{
    // Start is called before the first frame update
    public void Start()
    {
        Debug.Log("hhi");
    }

    // Update is called once per frame
    public void Update()
    {
        
    }

    public void sometning()
    {
        Debug.Log("this works..");
    }

    /// <summary>
    /// Application.Quit has no effect in the editor; the log confirms the click.
    /// </summary>
    public void doquit()
    {
        Debug.Log("Quit Button works.");
        Application.Quit();
       
    }
}
