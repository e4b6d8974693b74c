using UnityEngine;
using UnityEngine.UI;

public class MiniMenuClick : MonoBehaviour
{
    public GameObject menu;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void MenuClick()
    {
        // With no menu assigned, the click does nothing. Otherwise it toggles the menu by its
        // hierarchy state.
        if (menu!=null)
        {
            if (!menu.activeInHierarchy)
                menu.SetActive(true);
            else menu.SetActive(false);
        }
    }
}
