using UnityEngine;

public class ShadowDashPS2 : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {

    }

    /// <summary>
    /// Has no caller here; an animation event could reach it by name.
    /// </summary>
    void Destroy()
    {
        Destroy(this.gameObject);
    }
}
