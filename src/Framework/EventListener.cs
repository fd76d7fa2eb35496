using System.Collections.Generic;

/// <summary>
/// Handlers per event type. A handler is added once; handlers added or removed while an event
/// is dispatched take effect from the next dispatch.
/// </summary>
public class EventListener<E> : IEventListener<E>
{
    private readonly Dictionary<E, List<ListenerHandler<E>>> m_Handlers = new Dictionary<E, List<ListenerHandler<E>>>();
    private readonly IEventListener<E> m_Target;

    public EventListener()
    {
        m_Target = this;
    }

    /// <summary>
    /// For a dispatcher that holds this store instead of deriving from it: handlers get the owner.
    /// </summary>
    public EventListener(IEventListener<E> target)
    {
        m_Target = target;
    }

    public void AddEventListener(E type, ListenerHandler<E> handler)
    {
        List<ListenerHandler<E>> list;
        if (!m_Handlers.TryGetValue(type, out list))
        {
            list = new List<ListenerHandler<E>>();
            m_Handlers.Add(type, list);
        }
        if (!list.Contains(handler))
        {
            list.Add(handler);
        }
    }

    public void RemoveEventListener(E type, ListenerHandler<E> handler)
    {
        List<ListenerHandler<E>> list;
        if (m_Handlers.TryGetValue(type, out list))
        {
            list.Remove(handler);
        }
    }

    public void DispatchEvent(E type, object args = null)
    {
        List<ListenerHandler<E>> list;
        if (!m_Handlers.TryGetValue(type, out list) || list.Count == 0)
        {
            return;
        }
        ListenerHandler<E>[] handlers = list.ToArray();
        for (int i = 0; i < handlers.Length; i++)
        {
            handlers[i](m_Target, args);
        }
    }

    public void ClearEventListener()
    {
        m_Handlers.Clear();
    }
}
