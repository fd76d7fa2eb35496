/// <summary>
/// Puts the carried resident down, ends his fall and sets him going again.
/// </summary>
public class PutDownBehaviour : BaseBehaviour
{
    public override void Execute()
    {
        Resident.StopCarryActor(true);
        Model<JobModel, BaseModelEvent>.Instance.RemoveFallDown(m_Vo.ToActorId);
        Singleton<MapManager>.Instance.GetUnit<ResidentActor>(m_Vo.ToActorId).GetUp();
        Complete();
    }

    public override string Desc => LaMgr.GetLa("Behaviour_PutDown");
}
