/// <summary>
/// What the behaviours of one idea pass on to each other.
/// </summary>
public class BehaviourVo : IPoolInstance
{
    /// <summary>
    /// The idea's id (IdeaConfigLO).
    /// </summary>
    public int Id { get; set; }
    /// <summary>
    /// A state the actor takes when the idea ends; None keeps its state.
    /// </summary>
    public IdeaStateType IdeaStateType { get; set; }
    /// <summary>
    /// True while the actor holds a job at ToBuildId.
    /// </summary>
    public bool IsWork { get; set; }
    /// <summary>
    /// True while the actor holds a rescue job.
    /// </summary>
    public bool IsAid { get; set; }
    public long ToBuildId { get; set; }
    /// <summary>
    /// The fallen resident a rescue is for.
    /// </summary>
    public long ToActorId { get; set; }

    public void Impl()
    {
    }

    public void Recover()
    {
        IdeaStateType = IdeaStateType.None;
        IsWork = false;
        IsAid = false;
        ToBuildId = 0;
        ToActorId = 0;
    }
}
