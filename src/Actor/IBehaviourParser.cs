/// <summary>
/// One step of an idea. It sends Complete when done and Break when it cannot go on.
/// </summary>
public interface IBehaviourParser : IEventListener<BehaviourEventType>
{
    void Init(IActor actor, BehaviourVo vo);
    bool IsValid();
    void Execute();
    void Stop();
    string Desc { get; }
}
