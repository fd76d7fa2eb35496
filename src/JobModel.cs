/*
 * Tracks two kinds of work for actors: buildings that offer jobs, grouped by job type, and fallen
 * actors, each paired with the actor rescuing them. A rescuer id of 0 or less means the victim is
 * still unclaimed. AddFallDown registers a victim, TakeAidJob hands the first unclaimed victim to
 * a rescuer who can reach it, and AbandonAidJob and RemoveFallDown release or drop entries.
 * GetValidJobFrom filters one job type's buildings for a resident and returns the first after
 * sorting. InitModelCacheData must run before GetParser, because the parser table stays null until
 * then.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class JobModel : Model<JobModel, BaseModelEvent>
{
    private Dictionary<JobType, Type> m_Parsers;
    private Dictionary<JobType, List<BuildProxy>> m_JobStore = new Dictionary<JobType, List<BuildProxy>>();
    /// <summary>
    /// Maps fallen actor id to rescuer id.
    /// </summary>
    private Dictionary<long, long> m_AidRelationDic = new Dictionary<long, long>();
    /// <summary>
    /// Scratch list that GetValidJobFrom clears and refills on each call.
    /// </summary>
    private List<BuildProxy> m_TempBuilds = new List<BuildProxy>();
    /// <summary>
    /// The needs CostRandomWorkerPro can pick from when charging for production.
    /// </summary>
    private List<ActorProType> m_CostProTypes = new List<ActorProType>();

    public override string ModelName
    {
        get { return "JobModel"; }
    }

    public override void InitModelCacheData()
    {
        // Both guards let this method run more than once, since Dictionary.Add would throw on a
        // repeated key and the list would otherwise gain duplicates.
        if (null == m_Parsers)
        {
            m_Parsers = new Dictionary<JobType, Type>();
            m_Parsers.Add(JobType.Produce, typeof(ProduceJobParser));
            m_Parsers.Add(JobType.Visitor, typeof(VisitorJobParser));
            m_Parsers.Add(JobType.Cave, typeof(CaveJobParser));
        }

        if (m_CostProTypes.Count <= 0)
        {
            m_CostProTypes.Add(ActorProType.Energy);
            m_CostProTypes.Add(ActorProType.Health);
            m_CostProTypes.Add(ActorProType.Satiation);
            m_CostProTypes.Add(ActorProType.Recreation);
        }
    }

    public void AddFallDown(long id)
    {
        // If the fallen actor was itself rescuing someone, that victim is first set back to
        // unclaimed.
        AbandonAidJob(id);

        // A repeat fall is ignored, so residents are not notified again and any existing rescuer
        // stays assigned.
        if (!m_AidRelationDic.ContainsKey(id))
        {
            m_AidRelationDic.Add(id, 0);
            var actor = MapManager.Instance.GetUnit<ResidentActor>(id);
            if (null != actor)
            {
                actor.StopCarryActor(true);
            }

            var residents = Model<RiskerModel, RiskerModelEvent>.Instance.GetResidentList();
            if (null != residents && residents.Count > 0)
            {
                var count = residents.Count;
                for (int i = 0; i < count; i++)
                {
                    // Each resident id from RiskerModel is resolved on the map, and ids with no
                    // unit are skipped.
                    var instance = MapManager.Instance.GetUnit<IActor>(residents[i]);
                    if (null != instance)
                    {
                        instance.DispatchEvent(ActorProType.FallDown, null);
                    }
                }
            }
        }
    }

    public void RemoveFallDown(long id)
    {
        if (m_AidRelationDic.ContainsKey(id))
        {
            m_AidRelationDic.Remove(id);
        }
    }
    
    public bool IsAiding(long id)
    {
        // Scans values, not keys, so the cost grows with the number of fallen actors.
        var iter = m_AidRelationDic.GetEnumerator();
        while (iter.MoveNext())
        {
            var pair = iter.Current;
            if (pair.Value == id)
            {
                iter.Dispose();
                return true;
            }
        }
        iter.Dispose();
        return false;
    }

    public bool IsAided(long id)
    {
        // True only once a rescuer id above 0 has been assigned.
        return m_AidRelationDic.ContainsKey(id) && m_AidRelationDic[id] > 0;
    }

    public bool HasAidJob()
    {
        var iter = m_AidRelationDic.GetEnumerator();
        while (iter.MoveNext())
        {
            var pair = iter.Current;
            if (0 >= pair.Value)
            {
                iter.Dispose();
                return true;
            }
        }

        iter.Dispose();
        return false;
    }
    
    public bool IsNeedAid(long id)
    {
        // Requires both a registered fall and the unit reporting IsDead.
        if (m_AidRelationDic.ContainsKey(id))   // 是否需要救援
        {
            var unit = MapManager.Instance.GetUnit(id);
            if (null != unit && unit.IsDead)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the claimed victim id, or 0 when no victim is unclaimed, either unit is missing, or
    /// FindPath returns null. For example, with {5:0, 7:3}, rescuer 9 claims victim 5 and the entry
    /// becomes 5:9.
    /// </summary>
    public long TakeAidJob(long id)
    {
        long victim = 0;
        var iter = m_AidRelationDic.GetEnumerator();
        while (iter.MoveNext())
        {
            var pair = iter.Current;
            if (0 >= pair.Value)
            {
                victim = pair.Key;
                break;
            }
        }
        iter.Dispose();

        // Victim ids are expected to be positive, because 0 here means nothing was found.
        if (victim > 0)
        {
            var rescuer = MapManager.Instance.GetUnit(id);
            var victimUnit = MapManager.Instance.GetUnit(victim);
            if (null != rescuer && null != victimUnit)
            {
                var path = MapManager.Instance.FindPath(rescuer.Position, victimUnit.Position, true, true, true);
                if (null != path)
                {
                    // This write comes only after the enumerator is disposed, because changing the
                    // dictionary during enumeration would invalidate it.
                    m_AidRelationDic[victim] = id;
                    return victim;
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// Returns null rather than an empty list when no victim is unclaimed.
    /// </summary>
    public List<long> GetFallDownActors()
    {
        List<long> actors = null;
        var iter = m_AidRelationDic.GetEnumerator();
        while (iter.MoveNext())
        {
            var pair = iter.Current;
            if (0 >= pair.Value)
            {
                if (null == actors)
                {
                    actors = new List<long>();
                }
                actors.Add(pair.Key);
            }
        }
        iter.Dispose();
        return actors;
    }

    /// <summary>
    /// 放弃救援
    /// </summary>
    /// <param name="id">Actor Id</param>
    public void AbandonAidJob(long id)
    {
        long remove = 0;
        var iter = m_AidRelationDic.GetEnumerator();
        while (iter.MoveNext())
        {
            var pair = iter.Current;
            // Only the first victim assigned to this rescuer is released.
            if (pair.Value == id)
            {
                remove = pair.Key;
                break;
            }   
        }
        iter.Dispose();

        if (m_AidRelationDic.ContainsKey(remove))
        {
            // The victim is reset to 0 rather than removed, so it goes back into the unclaimed
            // pool for TakeAidJob.
            m_AidRelationDic[remove] = 0;
        }
    }

    public IJobParser GetParser(JobType type)
    {
        if (m_Parsers.ContainsKey(type))
        {
            // Unregistered types get null, and PoolManager supplies the instance for registered
            // ones.
            return PoolManager.Instance.Impl(m_Parsers[type]) as IJobParser;
        }
        return null;
    }

    public void AddJobCache(JobType type, BuildProxy proxy)
    {
        if (!m_JobStore.ContainsKey(type))
        {
            m_JobStore.Add(type, new List<BuildProxy>());
        }

        var builds = m_JobStore[type];
        // Duplicate proxies are ignored, and only a real addition triggers the AI update for
        // Risker and Visitor units.
        if (!builds.Contains(proxy))
        {
            builds.Add(proxy);
            MapManager.Instance.UpdateActorAi(UnitType.Risker, UnitType.Visitor);
        }
    }

    public void RemoveJobCache(JobType type , BuildProxy proxy)
    {
        // Removal triggers no AI update, and an emptied list stays in the store, so HasAnyJob
        // checks Count rather than key presence.
        if (m_JobStore.ContainsKey(type))
        {
            var builds = m_JobStore[type];
            if (builds.Contains(proxy))
            {
                builds.Remove(proxy);
            }
        }
    }

    public bool HasJobCache(JobType type , BuildProxy proxy)
    {
        return m_JobStore.ContainsKey(type) && m_JobStore[type].Contains(proxy);
    }

    public bool HasAnyJob(JobType type)
    {
        return m_JobStore.ContainsKey(type) && m_JobStore[type].Count > 0;
    }

    public BuildProxy GetValidJobFrom(JobType type , ResidentActor actor)
    {
        // Residents with no home id, or whose home cannot be found, get no job.
        if (actor.Home <= 0)
        {
            return null;
        }

        var home = Model<BuildModel, BuildModelEventType>.Instance.GetBuild(actor.Home);
        if (null == home)
        {
            return null;
        }

        if (m_JobStore.ContainsKey(type))
        {
            var builds = m_JobStore[type];
            if (builds.Count > 0)
            {
                m_TempBuilds.Clear();

                var count = builds.Count;
                for (int i = 0; i < count; i++)
                {
                    var build = builds[i];

                    //NOTE:只选出路径可达的job
                    if (actor.IsValidWorkRect(build) && build.HasAnyValidJob(actor.Id))
                    {
                        // Manhattan distance between isometric positions, so (3,4) against home
                        // (1,1) gives 2+3=5. The value is stored on the shared proxy and is
                        // overwritten for each actor that asks.
                        var distance = VectorUtils.Manhattan(build.IsoPosition, home.IsoPosition);
                        build.PathDistance = distance;
                        m_TempBuilds.Add(build);
                    }
                }

                if (m_TempBuilds.Count > 0)
                {
                    // Uses BuildProxy's own comparison, and the first element after sorting is
                    // returned.
                    m_TempBuilds.Sort();
                    return m_TempBuilds[0];
                }
            }
        }
        return null;
    }

    public void CostWorkerPro(IActor actor , Actor.ProduceConfigLO lo)
    {
        // Splits CostFactor into two equal shares plus a remainder. For example, 7 gives shares of
        // 3 and 3 plus a balance of 1, and each of the three charges hits a need chosen
        // independently at random. A factor of 1 gives shares of 0, so only the balance is
        // charged.
        var parts = 2;
        var bonus = Mathf.FloorToInt(lo.CostFactor / parts);
        var balance = lo.CostFactor % parts;

        for (; parts > 0; parts--)
        {
            if (bonus > 0)
            {
                CostRandomWorkerPro(actor, lo.Name , bonus);
            }
        }

        if (balance > 0)
        {
            CostRandomWorkerPro(actor, lo.Name , balance);
        }
    }

    private void CostRandomWorkerPro(IActor actor , string produceName, int value)
    {
        var costType = RandomUtils.GetRandomElm(m_CostProTypes);
        // Scales the charge by the game mode's rate for the chosen need, floors it, and never lets
        // it fall below 1. For example, 3 at a rate of 0.2 floors 0.6 to 0, which is raised to 1.
        value = Mathf.Max(Mathf.FloorToInt(value*Model<UserModel, UserModelEventType>.Instance.GetGameModeProConsumeRate(costType)), 1);

        switch (costType)
        {
            case ActorProType.Energy:
                actor.Energy -= value;
                break;
            case ActorProType.Health:
                actor.Health -= value;
                break;
            case ActorProType.Satiation:
                actor.Satiation -= value;
                break;
            case ActorProType.Recreation:
                actor.Recreation -= value;
                break;
        }

        LogMgr.Instance.Log(string.Format("[{0}]生产物品[{1}],[{2}]消耗[{3}]", actor.Name, produceName , ActorProUtils.GetTypeName(costType) , value));
    }

    /// <summary>
    /// Nothing is persisted, so the job store and aid table start empty on each session.
    /// </summary>
    public override void SaveCacheData()
    {

    }

    /// <summary>
    /// Parsers and cost types are kept, and the guards in InitModelCacheData then skip re-adding
    /// them.
    /// </summary>
    public override void ClearCacheData()
    {
        m_JobStore.Clear();
        m_AidRelationDic.Clear();
        base.ClearCacheData();
    }
}
