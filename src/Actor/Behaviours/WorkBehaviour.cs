/// <summary>
/// Works the job taken at the building: inside it for a time that its work speed and rank
/// shorten, then the building executes the job.
/// </summary>
public class WorkBehaviour : BaseBehaviour
{
    const float WorkTime = 3f;

    uint m_TimeId;
    BuildProxy m_Build;

    public override void Execute()
    {
        m_Build = Model<BuildModel, BuildModelEventType>.Instance.GetBuild(m_Vo.ToBuildId);
        if (m_Build == null || !m_Build.IsValid)
        {
            m_Build = null;
            Break();
            return;
        }
        m_Build.Entry(m_Actor.Id);
        float speed = m_Actor.ProVo.WorkSpeed * (1 + m_Actor.GetRankLo().WorkSpeed);
        m_TimeId = Singleton<TimerHeap>.Instance.CallLater(WorkTime / speed, TimeHandler);
    }

    /// <summary>
    /// The idea completes before the job is executed, since the job's cost may change the
    /// resident's state.
    /// </summary>
    void TimeHandler()
    {
        m_TimeId = 0;
        long id = m_Actor.Id;
        BuildProxy build = m_Build;
        m_Build = null;
        build.Exit(id);
        m_Vo.IsWork = false;
        Resident.AddWorkTimes();
        Complete();
        build.ExecuteJobTask(id);
    }

    public override void Stop()
    {
        if (m_TimeId > 0)
        {
            Singleton<TimerHeap>.Instance.RemoveTimer(m_TimeId);
            m_TimeId = 0;
        }
        if (m_Build != null)
        {
            m_Build.Exit(m_Actor.Id);
            m_Build = null;
        }
    }

    public override string Desc => LaMgr.GetLa("Behaviour_Work");
}
