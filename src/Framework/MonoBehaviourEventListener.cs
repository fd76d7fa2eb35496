/*
 * Forwards adding, removing, dispatching and clearing to one EventListener, which the component
 * builds on first use with itself as the constructor argument.
 */
using UnityEngine;

/// <summary>
/// A MonoBehaviour that dispatches events of its own.
/// </summary>
public class MonoBehaviourEventListener<E> : MonoBehaviour, IEventListener<E>
{
    private EventListener<E> m_Listener;

    /// <summary>
    /// Every call goes through this property, so the listener is created lazily; ClearEventListener
    /// on a component that has had no other calls builds a listener only to clear it.
    /// </summary>
    private EventListener<E> Listener
    {
        get
        {
            if (m_Listener == null)
            {
                m_Listener = new EventListener<E>(this);
            }
            return m_Listener;
        }
    }

    public void AddEventListener(E type, ListenerHandler<E> handler)
    {
        Listener.AddEventListener(type, handler);
    }

    public void RemoveEventListener(E type, ListenerHandler<E> handler)
    {
        Listener.RemoveEventListener(type, handler);
    }

    public void DispatchEvent(E type, object args = null)
    {
        Listener.DispatchEvent(type, args);
    }

    public void ClearEventListener()
    {
        Listener.ClearEventListener();
    }
}
