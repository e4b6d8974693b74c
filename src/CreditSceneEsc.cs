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
                     
                     // Loads whatever scene sits at build index 2, so reordering build settings
                     // changes the destination.
                     SceneManager.LoadScene(2);
            }
        

    }

  


   
    
   
}
