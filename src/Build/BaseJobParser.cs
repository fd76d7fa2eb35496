using System.Globalization;

/// <summary>
/// What the job parsers share: one worker at a time, only the building's bound workers when it
/// has any, and the job cache entry while the job can be taken.
/// </summary>
public abstract class BaseJobParser : IJobParser
{
    protected BuildProxy m_Build;
    protected long m_Worker;

    public abstract JobType GetJobType();

    /// <summary>Whether the building's task can be done now.</summary>
    protected abstract bool HasTask();

    /// <summary>One work of the task by that resident.</summary>
    protected abstract void DoTask(long actorId);

    public virtual void Init(BuildProxy build)
    {
        m_Build = build;
        m_Worker = 0;
        m_Build.AddEventListener(BuildUpdateType.CoolTimeComplete, CoolTimeCompleteHandler);
        UpdateJobState();
    }

    private void CoolTimeCompleteHandler(IEventListener<BuildUpdateType> target, object args)
    {
        UpdateJobState();
    }

    public void UpdateJobState()
    {
        if (m_Worker <= 0 && m_Build.IsValid && HasTask())
        {
            Model<JobModel, BaseModelEvent>.Instance.AddJobCache(GetJobType(), m_Build);
        }
        else
        {
            Model<JobModel, BaseModelEvent>.Instance.RemoveJobCache(GetJobType(), m_Build);
        }
    }

    public void TakeJob(long actorId)
    {
        if (HasAnyValidJob(actorId))
        {
            m_Worker = actorId;
            UpdateJobState();
        }
    }

    public void AbandonJob(long actorId)
    {
        if (m_Worker == actorId)
        {
            m_Worker = 0;
            UpdateJobState();
        }
    }

    public bool HasAnyValidJob(long actorId)
    {
        return (m_Worker <= 0 || m_Worker == actorId)
            && (m_Build.BindWorkers.Count <= 0 || m_Build.BindWorkers.Contains(actorId))
            && m_Build.IsValid && HasTask();
    }

    public void ExecuteJobTask(long actorId)
    {
        if (HasAnyValidJob(actorId))
        {
            DoTask(actorId);
            m_Worker = 0;
            UpdateJobState();
        }
    }

    public virtual void SetJobTask(int id)
    {
        m_Build.Vo.JobTask = id;
        UpdateJobState();
    }

    /// <summary>
    /// Frees the worker and takes the job off the cache.
    /// </summary>
    public void ClearJobTask()
    {
        m_Worker = 0;
        Model<JobModel, BaseModelEvent>.Instance.RemoveJobCache(GetJobType(), m_Build);
    }

    public void Impl()
    {
    }

    public void Recover()
    {
        if (m_Build != null)
        {
            ClearJobTask();
            m_Build.RemoveEventListener(BuildUpdateType.CoolTimeComplete, CoolTimeCompleteHandler);
            m_Build = null;
        }
    }

    /// <summary>
    /// Credits the reward and shows it over the building.
    /// </summary>
    protected void WriteInReward(RewardType type, string settingKey)
    {
        RewardList rewards = Singleton<PoolManager>.Instance.Impl<RewardList>();
        rewards.AddReward(type, int.Parse(Common.GameSettingLO.Get(settingKey).Content));
        rewards.WriteIn(m_Build.Position, true);
    }

    /// <summary>
    /// Starts the building's cooldown of that setting's seconds.
    /// </summary>
    protected void StartCoolTime(string settingKey)
    {
        float now = Singleton<TimerHeap>.Instance.Timestamp;
        m_Build.SetCoolTime(now, now + float.Parse(Common.GameSettingLO.Get(settingKey).Content, CultureInfo.InvariantCulture));
    }
}
