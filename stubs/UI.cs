// Stand-in for UnityEngine.UI and UnityEngine.EventSystems: the graphics and sliders the scripts set,
// and a GraphicRaycaster that lists the UI objects under the pointer. The host plays the EventSystem and
// calls the pointer handlers.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour { }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        /// <summary>
        /// Unity's PointerEventData.InputButton also has Middle; this stub has only Left and Right.
        /// </summary>
        public enum InputButton { Left, Right }

        public Vector2 position { get; set; }
        public InputButton button { get; set; }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    public interface IEventSystemHandler { }

    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }

    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }

    public abstract class BaseRaycaster : UIBehaviour
    {
        public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;

        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public float fillAmount = 1f;
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Selectable : UIBehaviour { }

    public class Slider : Selectable
    {
        public float minValue;
        public float maxValue = 1f;
        private float sliderValue;

        /// <summary>Kept between minValue and maxValue, as the slider does.</summary>
        public float value
        {
            get { return sliderValue; }
            // Setting value here raises no onValueChanged event, unlike Unity's Slider.
            set { sliderValue = Mathf.Clamp(value, minValue, maxValue); }
        }
    }

    /// <summary>Lists the active objects with a RectTransform under its canvas whose rect holds the pointer, topmost first.</summary>
    public class GraphicRaycaster : BaseRaycaster
    {
        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            List<RaycastResult> hits = new List<RaycastResult>();
            Collect(transform, eventData.position, hits);
            hits.Reverse();
            resultAppendList.AddRange(hits);
        }

        private static void Collect(Transform t, Vector2 point, List<RaycastResult> hits)
        {
            if (!t.gameObject.activeInHierarchy) return;
            // Any active object with a RectTransform counts here, whether or not it has a Graphic,
            // and rotation is ignored. Unity's GraphicRaycaster reports only the raycast-target
            // graphics of its canvas.
            if (t is RectTransform rt)
            {
                Vector3 p = rt.position, s = rt.lossyScale;
                Rect r = rt.rect;
                float left = p.x + r.x * s.x, bottom = p.y + r.y * s.y;
                if (point.x >= left && point.x <= left + r.width * s.x && point.y >= bottom && point.y <= bottom + r.height * s.y)
                    hits.Add(new RaycastResult { gameObject = t.gameObject });
            }
            foreach (Transform child in t.children) Collect(child, point, hits);
        }
    }
}
