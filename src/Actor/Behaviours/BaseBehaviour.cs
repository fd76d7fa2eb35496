/// <summary>
/// A pooled behaviour of an actor's idea; Complete and Break tell the idea how it ended.
/// </summary>
public abstract class BaseBehaviour : EventListener<BehaviourEventType>, IBehaviourParser, IPoolInstance
{
    protected IActor m_Actor;
    protected BehaviourVo m_Vo;

    /// <summary>
    /// Must be called before Execute; the vo is shared with the idea's other behaviours, so what
    /// one step sets the next one sees.
    /// </summary>
    public void Init(IActor actor, BehaviourVo vo)
    {
        m_Actor = actor;
        m_Vo = vo;
    }

    public virtual bool IsValid()
    {
        return true;
    }

    public abstract void Execute();

    public virtual void Stop()
    {
    }

    public abstract string Desc { get; }

    /// <summary>
    /// Null for an actor that is not a ResidentActor.
    /// </summary>
    protected ResidentActor Resident => m_Actor as ResidentActor;

    protected void Complete()
    {
        DispatchEvent(BehaviourEventType.Complete);
    }

    protected void Break()
    {
        DispatchEvent(BehaviourEventType.Break);
    }

    public void Impl()
    {
    }

    public void Recover()
    {
        // Stop runs before the fields are cleared, since overrides such as WorkBehaviour.Stop need
        // m_Actor to leave the building.
        Stop();
        ClearEventListener();
        m_Actor = null;
        m_Vo = null;
    }
}
