using UnityEngine;

public class SafeZone : MonoBehaviour
{
    public float range;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void OnDrawGizmosSelected()
    {
        // Draws the safe radius in the editor only, so range can be tuned visually.
        DebugExtension.DrawCircle(transform.position, Color.green, range);
    }
}
