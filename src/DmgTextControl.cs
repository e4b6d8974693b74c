using TMPro;
using UnityEngine;

/// <summary>
/// Moves text upward and plays its fade animation once lifeTime has passed.
/// </summary>
public class DmgTextControl : MonoBehaviour
{
    public float lifeTime;
    public float speed;
    protected float timer;
    // Start is called before the first frame update
    void Start()
    {
        timer = 0;
    }

    // Update is called once per frame
    void Update()
    {
        MoveText();
    }

    public void MoveText()
    {
        // Play is called every frame after lifeTime runs out, while the text keeps rising.
        if (timer >= lifeTime) GetComponent<Animation>().Play();
        else
            timer += Time.deltaTime;
        Vector3 position = transform.position;
        position.y += speed * Time.deltaTime;
        transform.position = position;
    }

    /// <summary>
    /// Nothing here calls FadeEnd; it must be reached from outside, such as an animation event at
    /// the end of the fade.
    /// </summary>
    private void FadeEnd()
    {
        Destroy(gameObject);
    }
}
