// Stand-in for Unity's UnityEngine.EventSystems (EventSystem, pointer events, handler interfaces) (engine not available here).
namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
	}

	public class EventSystem : UIBehaviour
	{
		static EventSystem s_current;

		// The host sets this while the pointer is over a UI element.
		public bool pointerOverGameObject;

		public static EventSystem current
		{
			get
			{
				if (s_current == null) s_current = new GameObject("EventSystem").AddComponent<EventSystem>();
				return s_current;
			}
			set { s_current = value; }
		}

		protected virtual void OnEnable() { s_current = this; }

		public bool IsPointerOverGameObject() { return pointerOverGameObject; }
	}

	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData
	{
		public Vector2 position;

		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
	}

	public interface IEventSystemHandler { }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
}
