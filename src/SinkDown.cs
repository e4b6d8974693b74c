/*
 * Removes a body in two timed phases. It waits delay seconds, then makes its own and its direct
 * children's rigidbodies kinematic and turns off their colliders. It then lowers the object at
 * sinkSpeed until lifeTime more seconds pass, and destroys it.
 */
using UnityEngine;

public class SinkDown : MonoBehaviour
{
    public float delay;
    public float lifeTime;
    public float sinkSpeed;

    private Rigidbody rb;
    private Collider collider;
    private float timer;
    // Start is called before the first frame update
    private void Awake()
    {
        rb = GetComponent<Rigidbody>();
        collider = GetComponent<Collider>();
    }

    void Start()
    {
        timer = 0;   
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;

        // delay also works as a phase flag: once reached, it becomes -1 and the timer resets, so
        // lifeTime counts from the end of the delay.
        if(delay > -1 && timer >= delay)
        {
            delay = -1;
            timer = 0;
        }
        
        // After the reset this holds every frame; with delay 2 and lifeTime 3, sinking starts at 2
        // seconds and the object is destroyed at 5.
        if(timer >= delay)
        {
            if(timer >= lifeTime)
                Destroy(gameObject);
            else
            {
                if (rb != null)
                    rb.isKinematic = true;
                if (collider != null)
                    collider.enabled = false;
                // Only direct children are handled; deeper descendants keep their physics.
                for(int i = 0; i < transform.childCount; i++)
                {
                    Rigidbody child_rb = transform.GetChild(i).GetComponent<Rigidbody>();
                    Collider child_collider = transform.GetChild(i).GetComponent<Collider>();

                    if (child_rb != null)
                        child_rb.isKinematic = true;
                    if (child_collider != null)
                        child_collider.enabled = false;
                }

                Vector3 pos = transform.position;
                pos.y -= sinkSpeed * Time.deltaTime;
                transform.position = pos;
            }
        }
        
    }
}
