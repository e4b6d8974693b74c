using UnityEngine;
using TMPro;

public class ItemTextManager : MonoBehaviour
{
    /// <summary>
    /// The text is set when an item is picked up.
    /// </summary>
    public TextMeshProUGUI itemName;
    // Start is called before the first frame update
    void Start()
    {
        
    }
}
