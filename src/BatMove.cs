/*
 * Drives a diving bat toward the player and turns its ground impact into a sludge hazard. While
 * the player is within detectRange, the bat glides level toward them each frame; inside the
 * smaller dropRange it dives straight at the player at double speed. When its trigger meets an
 * object tagged Ground, it spawns an explosion effect and a summon prefab whose SludgeControl gets
 * the same player, then destroys itself. The player field must be set before the first Update, as
 * SpawnBat does right after instantiating.
 */
using UnityEngine;

public class BatMove : MonoBehaviour
{
    public Transform player;
    public float detectRange;
    public float dropRange;
    public float flySpeed;

    [Header("Particle System")]
    public GameObject summonPS;
    public GameObject explodePS;

    [Header("Audios")]
    public GameObject audio;

    public float summonPSYAdjustment;
    public float explodePSYAdjustment;

    private AudioSource audioSource;


    // Start is called before the first frame update
    void Start()
    {
        audioSource =GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        if (IsPlayerInRange(detectRange))
        {
            if (IsPlayerInRange(dropRange))
            {
                // The dive sound starts once and is not restarted while it plays.
                if (!audioSource.isPlaying)
                    audioSource.Play();
                transform.position = Vector3.MoveTowards(transform.position, player.position, flySpeed*2 * Time.deltaTime);
            }
            else
            {
                // Flattening the target to the bat's own height keeps the approach horizontal, so
                // the bat only descends once it is in dropRange.
                Vector3 target=player.position;
                target.y = transform.position.y;
                Vector3 direction =  (target- transform.position).normalized;
                transform.position += direction * flySpeed * Time.deltaTime;
            }
        }


        // This runs whatever the range, so the bat always faces the player.
        transform.rotation = Quaternion.LookRotation(player.position - transform.position);
    }

    private bool IsPlayerInRange(float range)
    {
        return Vector3.Distance(player.position, transform.position) <= range;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Ground")
        {
            Vector3 summonPosition = transform.position;
            Vector3 explodePosition = transform.position;
            // The offsets move along Y only: the summon point goes below the impact point and the
            // explosion above it.
            summonPosition.y -= summonPSYAdjustment;
            explodePosition.y += explodePSYAdjustment;
            Instantiate(explodePS, explodePosition, Quaternion.identity);
            // The sludge's Start, which reads player, runs no earlier than the next frame, so
            // assigning player just below is in time.
            GameObject go = Instantiate(summonPS, summonPosition,Quaternion.Euler(-90,0,0));
            SludgeControl sludgeControl = go.GetComponent<SludgeControl>();
            sludgeControl.player = player;
            Instantiate(audio, transform.position, Quaternion.identity);
            Destroy(gameObject);
        }
        
    }
}
