/// <summary>
/// The job a building offers residents: taken by one resident at a time, done with
/// ExecuteJobTask; while it can be taken the building is in JobModel's job cache.
/// </summary>
public interface IJobParser : IPoolInstance
{
    void Init(BuildProxy build);
    JobType GetJobType();
    void UpdateJobState();
    void TakeJob(long actorId);
    void AbandonJob(long actorId);
    bool HasAnyValidJob(long actorId);
    void ExecuteJobTask(long actorId);
    void SetJobTask(int id);
    void ClearJobTask();
}
