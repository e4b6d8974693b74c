using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ConsumableExecute : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Runs the instant effect; subclasses with no instant effect leave it empty.
    /// </summary>
    public virtual void ExecuteItem()
    {

    }

    /// <summary>
    /// The default coroutine waits one frame and ends, for items with no timed effect.
    /// </summary>
    public virtual IEnumerator ExecuteCoroutine()
    {
        while (true)
        {
            yield return new WaitForSeconds(0);
            break;
        }
    }
}
