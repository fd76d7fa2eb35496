// Stand-in for Unity's UnityEngine.EventSystems (IPointerClickHandler, PointerEventData, EventSystem): a plain replacement so the game's scripts run on this machine; not Unity.

namespace UnityEngine.EventSystems
{
    /// <summary>Receives a click sent by StandIn.Click.</summary>
    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    /// <summary>A pointer event; the game reads nothing from it.</summary>
    public class PointerEventData
    {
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
