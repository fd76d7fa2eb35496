/// <summary>
/// A singleton that also dispatches events; Singleton&lt;T&gt;.Instance and T.Instance are the same object.
/// </summary>
public class SingletonEventListener<E, T> : Singleton<T>, IEventListener<E> where T : class, new()
{
    private readonly EventListener<E> m_Listener;

    public SingletonEventListener()
    {
        m_Listener = new EventListener<E>(this);
    }

    public void AddEventListener(E type, ListenerHandler<E> handler)
    {
        m_Listener.AddEventListener(type, handler);
    }

    public void RemoveEventListener(E type, ListenerHandler<E> handler)
    {
        m_Listener.RemoveEventListener(type, handler);
    }

    public void DispatchEvent(E type, object args = null)
    {
        m_Listener.DispatchEvent(type, args);
    }
}
