using UnityEngine;

/// <summary>
/// Steps through the pop-ups in order, showing only the current one; step 0 waits for A or D, step
/// 1 for Space, and step 2 turns on the spawner.
/// </summary>
public class TutorialManager : MonoBehaviour
{
    public GameObject[] popUps;
    public GameObject spawner;
    private int popUpIndex;
    // Update is called once per frame
    void Update()
    {
        for(int i = 0; i < popUps.Length; i++)
        {
            if(i == popUpIndex)
            {
                popUps[popUpIndex].SetActive(true);
            }
            else
            {
                popUps[i].SetActive(false);
            }

            // This check runs inside the loop once per pop-up, and GetKeyDown is true for a whole
            // frame, so A or D pressed together with Space passes both steps in that frame.
            if(popUpIndex == 0)
            {
                if (Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.D))
                {
                    ++popUpIndex;
                }
            }
            else if(popUpIndex == 1)
            {
                if(Input.GetKeyDown(KeyCode.Space))
                {
                    ++popUpIndex;
                }
            }
            else if(popUpIndex == 2)
            {
                spawner.SetActive(true);
            }
        }
    }
}
