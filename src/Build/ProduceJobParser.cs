/// <summary>
/// A produce line: each work puts one of its item into the store, until the store holds the
/// line's capacity, and costs the worker stats. Only unlocked lines work.
/// </summary>
public class ProduceJobParser : BaseJobParser
{
    public override JobType GetJobType()
    {
        return JobType.Produce;
    }

    public override void Init(BuildProxy build)
    {
        if (build.Vo.JobTask <= 0)
        {
            build.Vo.JobTask = build.Lo.Produces[0];
        }
        base.Init(build);
    }

    protected override bool HasTask()
    {
        return m_Build.Vo.JobTask > 0 && Model<BuildModel, BuildModelEventType>.Instance.IsUnlockProduce(m_Build.Vo.JobTask)
            && m_Build.StoreCapacity < m_Build.StoreCapacityMax;
    }

    protected override void DoTask(long actorId)
    {
        Actor.ProduceConfigLO lo = Actor.ProduceConfigLO.Get(m_Build.Vo.JobTask);
        ItemVoData item = new ItemVoData();
        item.Vo = new ItemVo();
        item.Vo.Id = lo.ProduceItem;
        item.Vo.Amount = 1;
        item.Vo.Durability = Items.ItemConfigLO.Get(lo.ProduceItem).Durability;
        IActor actor = Singleton<MapManager>.Instance.GetUnit<IActor>(actorId);
        if (actor != null)
        {
            Model<JobModel, BaseModelEvent>.Instance.CostWorkerPro(actor, lo);
        }
        m_Build.AddItemToStore(item);
    }
}
