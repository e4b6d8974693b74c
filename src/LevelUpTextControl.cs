using UnityEngine;

public class LevelUpTextControl : MonoBehaviour
{
    public float lifeTime;
    public float speed;

    protected float timer;

    // Start is called before the first frame update
    void Start()
    {
        timer = 0.0f;
    }

    // Update is called once per frame
    void Update()
    {
        MoveText();
    }

    public void MoveText()
    {
        // Once lifeTime is reached, the timer stops and Play is called every frame, while the text
        // keeps rising.
        if (timer >= lifeTime)
            GetComponent<Animation>().Play();
        else timer+=Time.deltaTime;
        Vector3 pos = transform.position;
        pos.y += speed * Time.deltaTime;
        transform.position = pos;
    }

    /// <summary>
    /// This class never calls it. It destroys the whole object when invoked.
    /// </summary>
    void FadeEnd()
    {
        Destroy(gameObject);
    }
}
