// Stand-in for the Unity engine (UnityEngine.EventSystems): plain, written for this game's scripts.
namespace UnityEngine.EventSystems
{
	/// <summary>What a pointer event carries: where the pointer is and how far it moved.</summary>
	public class PointerEventData
	{
		public Vector2 position;
		public Vector2 delta;
	}

	/// <summary>Base of the interfaces that receive pointer events.</summary>
	public interface IEventSystemHandler
	{
	}

	public interface IPointerDownHandler : IEventSystemHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerUpHandler : IEventSystemHandler
	{
		void OnPointerUp(PointerEventData eventData);
	}

	public interface IPointerEnterHandler : IEventSystemHandler
	{
		void OnPointerEnter(PointerEventData eventData);
	}

	public interface IPointerExitHandler : IEventSystemHandler
	{
		void OnPointerExit(PointerEventData eventData);
	}

	public interface IDragHandler : IEventSystemHandler
	{
		void OnDrag(PointerEventData eventData);
	}
}
