// Stand-in for Unity's UI (UnityEngine.UI) and event system (UnityEngine.EventSystems): the text,
// image and pointer handler types that the game's scripts use. Nothing is drawn.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = string.Empty;
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}
