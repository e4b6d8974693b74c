using UnityEngine;
using UnityEngine.UI;

public class LevelUpIconControl : MonoBehaviour
{
    public float lifeTime;
    public float speed;
    public Color fade;

    private Image icon;
    private float yPos;

    protected float timer;

    // Start is called before the first frame update
    void Start()
    {
        icon.color = Color.white;
        timer = 0.0f;
        yPos = transform.localPosition.y;
    }

    void Awake()
    {
        icon = GetComponent<Image>();
        // Read before the first OnEnable, which runs ahead of Start and moves the icon to yPos.
        yPos = transform.localPosition.y;
    }

    /// <summary>
    /// Resets the colour, height and timer each time the object is re-enabled. Together with the
    /// SetActive(false) below, this lets the same icon replay.
    /// </summary>
    void OnEnable()
    {
        icon.color = Color.white;
        transform.localPosition = new Vector3(transform.localPosition.x, yPos, transform.localPosition.z);
        timer = 0.0f;
    }

    // Update is called once per frame
    void Update()
    {
        MoveText();
    }

    public void MoveText()
    {
        // Fading starts halfway through lifeTime. Lerp by deltaTime eases toward fade and gets
        // closer each frame rather than reaching it at a fixed time.
        if (timer>=lifeTime/2.0f)
            icon.color = Color.Lerp(icon.color, fade, Time.deltaTime);
        timer+=Time.deltaTime;
        Vector3 pos = transform.position;
        pos.y += speed * Time.deltaTime;
        transform.position = pos;
        
        // The icon is disabled rather than destroyed, so it can be enabled again later.
        if (timer >= lifeTime)
        {
            timer = 0.0f;
            gameObject.SetActive(false);
        }
    }
}
