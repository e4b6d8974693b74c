using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Swaps a button image between idle and hover size and tint; each size must be set in the
/// inspector, because a value of 0 gives a zero-size image.
/// </summary>
public class ChangeButtonSize : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Image buttonImage;
    public float idleWidth;
    public float idleHeight;
    public float hoverWidth;
    public float hoverHeight;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void OnPointerEnter(PointerEventData eventData)
    {

        //to adjust size of the button when hover on it
        buttonImage.rectTransform.sizeDelta = new Vector2(hoverWidth, hoverHeight);
        // Hover tint is full white; the idle tint set below is a grey of 193.
        buttonImage.GetComponent<Image>().color = new Color32(255, 255, 255, 255); //white color
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        //when not hovering anything..
        buttonImage.rectTransform.sizeDelta = new Vector2(idleWidth, idleHeight);
        buttonImage.GetComponent<Image>().color = new Color32(193, 193, 193, 255); //grey
    }

}
