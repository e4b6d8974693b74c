using UnityEngine;

/// <summary>
/// Turns off the particle emission of obj once this enemy is dead.
/// </summary>
public class magePSStop : MonoBehaviour
{
    private EnemyBrain brain;

    public GameObject obj;
    private ParticleSystem ps;
    private ParticleSystem.EmissionModule pse;

    void Awake()
    {
        brain = GetComponent<EnemyBrain>();
    }

    // Start is called before the first frame update
    void Start()
    {
        ps=obj.GetComponent<ParticleSystem>();
        // The emission module is a handle to ps, so setting enabled later affects the live system.
        pse = ps.emission;

    }

    // Update is called once per frame
    void Update()
    {
        if (brain.Dead) {
            pse.enabled = false;
        }
    }

   
}
