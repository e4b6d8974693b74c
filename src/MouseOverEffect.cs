using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Switches the child Text between two marker strings and enlarges the button while the hover
/// marker is set.
/// </summary>
public class MouseOverEffect : MonoBehaviour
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
    /// These are private and the class does not implement the pointer handler interfaces, so the
    /// event system is not shown calling them.
    /// </summary>
    private void OnPointerEnter(PointerEventData eventData)
    {
        text.text = "Mouse Hovering";
    }

    private void OnPointerExit(PointerEventData eventData)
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
