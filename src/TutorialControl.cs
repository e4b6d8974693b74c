/*
 * Steps through tutorials on a timer, hiding the previous one and showing the next; one step past
 * the end it hides the last, deactivates confiner and disables itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialControl : MonoBehaviour
{
    [System.Serializable]
    public struct TutorialWithTimer
    {
        public GameObject tutorial;
        public float lifeTime;
    }
    public List<TutorialWithTimer> tutorials;
    public GameObject confiner;

    private float timer;
    private int index;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;

        // Each wait uses the entry at index: with lifeTimes 2 and 3, the first tutorial appears
        // after 2 s and stays 3 s; past the end, the last entry's time applies.
        float lifeTime = index < tutorials.Count ? tutorials[index].lifeTime
            : (index > 0 ? tutorials[index - 1].lifeTime : 0.0f);
        
        if (timer >= lifeTime)
        {
            if (index>0)
                tutorials[index-1].tutorial.SetActive(false);
            
            if (index < tutorials.Count)
                tutorials[index].tutorial.SetActive(true);
            index++;
            if (index > tutorials.Count)
            {
                confiner.SetActive(false);
                this.enabled = false;
            }
            timer = 0.0f;    
        }
        
        
    }
}
