// Stand-in for the Unity engine: the EventSystem, pointer event data and the handler interfaces.
// The host raises pointer events by calling the handlers itself.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        GameObject selected;

        public static EventSystem current { get; set; }
        public GameObject currentSelectedGameObject { get { return selected; } }
        /// <summary>
        /// In this stub the object is only stored. Unity's SetSelectedGameObject also sends
        /// deselect and select events to the old and new objects.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected) { this.selected = selected; }

        void OnEnable() { if (current == null) current = this; }
        void OnDisable() { if (current == this) current = null; }
    }

    public class BaseEventData
    {
        /// <summary>
        /// The event system passed in is dropped in this stub. Unity's BaseEventData keeps it and
        /// reads the current input module and selected object through it.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public InputButton button;
        public Vector2 delta;
        public GameObject pointerDrag;
        public bool dragging;
    }

    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }
}
