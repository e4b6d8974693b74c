/*
 * Scripted zombie for the second quest that walks at double animation speed toward the girl,
 * turning only about the vertical axis. Within one unit it attacks, triggers her Die animation,
 * enables its other behaviours and shows its canvas. On the next frame it spawns teleport circles
 * at the player and at itself; after teleportDelay it jumps to where the player stood, cleans up
 * and removes this component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class ZombieAtkGirl : MonoBehaviour
{
    public Transform girl;
    public Transform player;
    public GameObject canvas;
    public GameObject teleportCircle;
    public float teleportDelay;

    private Animator anim;
    private bool atkGirl;
    private bool teleport;
    private List<GameObject> teleportCircles;

    private void Awake()
    {
        anim = GetComponent<Animator>();
    }
    // Start is called before the first frame update
    void Start()
    {
        teleportCircles = new List<GameObject>();
        anim.speed = 2;
        anim.SetBool("Walk", true);
        // Clears only the FreezePositionX bit and leaves the other constraints as they were.
        GetComponent<Rigidbody>().constraints &= ~RigidbodyConstraints.FreezePositionX;
        canvas.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if(!atkGirl)
        {
            Vector3 lookTarget = girl.position;
            lookTarget.y = transform.position.y;
            transform.LookAt(lookTarget);
            if (Vector3.Distance(girl.position, transform.position) <= 1f)
            {
                anim.speed = 1;
                anim.SetBool("Atk", true);
                atkGirl = true;
                girl.GetComponent<Animator>().SetTrigger("Die");
                List<MonoBehaviour> monoBehaviours = new List<MonoBehaviour>(GetComponents<MonoBehaviour>());
                // Every behaviour except SinkDown is enabled, including this one.
                monoBehaviours.ForEach(item => { if (item != GetComponent<SinkDown>()) item.enabled = true; });
                GetComponent<EnemyBrain>().player = GetComponent<ZombieAtkGirl>().player;
                canvas.SetActive(true);
            }
        }
        else
        {
            if(!teleport)
            {
                // The player's position is captured here, so the later jump targets this spot even
                // if the player moves.
                Vector3 lookTarget = player.position;
                teleportCircles.Add(Instantiate(teleportCircle, player.position, Quaternion.identity));
                teleportCircles.Add(Instantiate(teleportCircle, transform.position, Quaternion.identity));
                teleport = true;
                StartCoroutine(TeleportDelay(lookTarget));
            }
        }
    }

    IEnumerator TeleportDelay(Vector3 playerPos)
    {
        yield return new WaitForSeconds(teleportDelay);
        Vector3 lookTarget = playerPos;
        lookTarget.y = transform.position.y;
        transform.LookAt(lookTarget);
        anim.SetBool("Atk", false);
        anim.SetBool("Walk", true);
        List<MonoBehaviour> monoBehaviours = new List<MonoBehaviour>(GetComponents<MonoBehaviour>());
        monoBehaviours.ForEach(item => { if (item != GetComponent<SinkDown>()) item.enabled = true; });
        GetComponent<EnemyBrain>().player = GetComponent<ZombieAtkGirl>().player;
        // Replaces all constraints: rotation is frozen on every axis and position on X.
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePositionX;
        transform.position = new Vector3(0.0f, transform.position.y, transform.position.z);
        canvas.SetActive(true);
        // The final position is the captured player position, which overrides the X reset above.
        transform.position = playerPos;
        teleportCircles.ForEach(item => Destroy(item));
        // Removes only this component; the zombie object stays.
        Destroy(this);
    }
}
