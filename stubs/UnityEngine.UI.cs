// Stand-in for Unity's UI, event system and events: only the members the scripts and the host call.
namespace UnityEngine.Events { public class UnityEvent { } }

namespace UnityEngine.UI { public class Image : MonoBehaviour { public Sprite sprite; } }

namespace UnityEngine.EventSystems
{
    public class PointerEventData { public Vector2 position; }
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerMoveHandler { void OnPointerMove(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
}
