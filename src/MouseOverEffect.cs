using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Switches the child Text between two marker strings and enlarges the button while the hover
/// marker is set.
/// </summary>
public class MouseOverEffect : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    private Text text;
    private RectTransform rectTransform;
    // Start is called before the first frame update
    void Start()
    {
        text = GetComponentInChildren<Text>();
        rectTransform = GetComponent<RectTransform>();
    }

    /// <summary>
    /// Called by the event system when the pointer enters or leaves the button.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData)
    {
        text.text = "Mouse Hovering";
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        text.text = "Mouse Not Hovering";
    }

    // Update is called once per frame
    void Update()
    {
        // The text itself is the hover state; the size is never reset once set.
        if (text.text == "Mouse Hovering")
        {
            changeFontSize();
        }
    }

    private void changeFontSize()
    {
        text.fontSize = 40;
        //button hover so change the width and height
        rectTransform.sizeDelta = new Vector2(text.fontSize * 10, 100);
    }

}
