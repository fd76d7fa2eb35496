/// <summary>
/// A hotel: its task is the town whose visitors stay there. Serving them gives gold
/// (Job_VisitorGold), then the hotel waits Job_VisitorCoolTime seconds for the next guests.
/// </summary>
public class VisitorJobParser : BaseJobParser
{
    public override JobType GetJobType()
    {
        return JobType.Visitor;
    }

    public override void Init(BuildProxy build)
    {
        if (build.Vo.JobTask > 0)
        {
            Model<VisitorModel, VisitorModelEventType>.Instance.AddVisitorGroup(build.Id, build.Vo.JobTask);
        }
        base.Init(build);
    }

    public override void SetJobTask(int id)
    {
        Model<VisitorModel, VisitorModelEventType>.Instance.AddVisitorGroup(m_Build.Id, id);
        base.SetJobTask(id);
    }

    protected override bool HasTask()
    {
        return Model<VisitorModel, VisitorModelEventType>.Instance.HasVisitorGroup(m_Build.Id) && !m_Build.IsCoolTimeRunning;
    }

    protected override void DoTask(long actorId)
    {
        WriteInReward(RewardType.Gold, "Job_VisitorGold");
        StartCoolTime("Job_VisitorCoolTime");
    }
}
