// Stand-in for Unity's UnityEngine.EventSystems (handlers, PointerEventData, EventSystem): a plain replacement so the game's scripts run on this machine; not Unity.

namespace UnityEngine.EventSystems
{
    /// <summary>Base of the pointer handler interfaces.</summary>
    public interface IEventSystemHandler
    {
    }

    /// <summary>Receives a click sent by StandIn.Click.</summary>
    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    /// <summary>Receives a pointer press.</summary>
    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    /// <summary>Receives a pointer release.</summary>
    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    /// <summary>
    /// What a pointer event carries.
    /// </summary>
    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem)
        {
            this.eventSystem = eventSystem;
        }

        public EventSystem eventSystem { get; }
        public Vector2 position { get; set; }
        public int clickCount { get; set; }
        public GameObject pointerPress { get; set; }
    }

    /// <summary>
    /// The one event system. The pointer is over UI during the frame of a StandIn.Click.
    /// </summary>
    public class EventSystem
    {
        private static readonly EventSystem m_Current = new EventSystem();

        public static EventSystem current
        {
            get { return m_Current; }
        }

        public bool IsPointerOverGameObject()
        {
            return Scene.m_PointerOverUI;
        }
    }
}
