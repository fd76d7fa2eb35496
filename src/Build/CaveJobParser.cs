/// <summary>
/// A cave: exploring it gives research points (Job_CaveResearch), then it rests for
/// Job_CaveCoolTime seconds.
/// </summary>
public class CaveJobParser : BaseJobParser
{
    public override JobType GetJobType()
    {
        return JobType.Cave;
    }

    protected override bool HasTask()
    {
        return !m_Build.IsCoolTimeRunning;
    }

    protected override void DoTask(long actorId)
    {
        WriteInReward(RewardType.Research, "Job_CaveResearch");
        StartCoolTime("Job_CaveCoolTime");
    }
}
