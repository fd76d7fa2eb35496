/// <summary>
/// A handler gets the dispatcher and the event's argument (null when none was given).
/// </summary>
public delegate void ListenerHandler<E>(IEventListener<E> target, object args);

/// <summary>
/// Something that keeps handlers per event type and calls them when it dispatches that type.
/// </summary>
public interface IEventListener<E>
{
    void AddEventListener(E type, ListenerHandler<E> handler);

    void RemoveEventListener(E type, ListenerHandler<E> handler);

    void DispatchEvent(E type, object args = null);
}
