using UnityEngine;
using UnityEngine.SceneManagement;



public class CreditSceneEsc : MonoBehaviour
{
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
            

             if (Input.anyKeyDown)
             {
                     
                     // Back to the main menu, build index 0.
                     SceneManager.LoadScene(0);
            }
        

    }

  


   
    
   
}
