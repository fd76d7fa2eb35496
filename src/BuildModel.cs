/*
 * Keeps every placed building of the map together with its unlock state, costs, worker and home
 * bindings, and the on-screen selection. InitModelCacheData fills the tables the rest of the class
 * reads: unlock lists from the user cache, per-level cost tables and per-config amount limits.
 * Init then turns each saved BuildVo into a BuildProxy through UpdateVo, which registers it in the
 * id, data, position and type dictionaries. RemoveBuild and RemoveBuildProxy undo that
 * registration and reset the ground the building held. After Init, the model charges maintenance
 * on each day event and rechecks nearby buildings when a map cell changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Tilemaps;

public class BuildModel : Model<BuildModel, BuildModelEventType>
{
    /// <summary>
    /// Saved data per building id. After Init, MapVo.Builds refers to this same dictionary, so adds
    /// and removes here change the map data too.
    /// </summary>
    private Dictionary<long, BuildVo> m_DataStore = new Dictionary<long, BuildVo>();

    /// <summary>
    /// Main registry of live proxies by id. HasBuild(long), the maintenance total and the amount
    /// counts all read this store.
    /// </summary>
    private Dictionary<long, BuildProxy> m_BuildStore = new Dictionary<long, BuildProxy>();

    /// <summary>
    /// Only the anchor cell (IsoPosition) of each building is a key, and the first building
    /// registered on a cell keeps it. GetBuild(x, y) therefore finds a building only by its anchor.
    /// </summary>
    private Dictionary<Vector2Int, BuildProxy> m_BuildPositionStore = new Dictionary<Vector2Int, BuildProxy>();

    /// <summary>
    /// Proxies grouped by config Type. GetBuild(type) hands out these live lists, so a caller that
    /// reorders one reorders it here as well.
    /// </summary>
    private Dictionary<BuildType, List<BuildProxy>> m_BuildTypeStore =
        new Dictionary<BuildType, List<BuildProxy>>();

    /// <summary>
    /// Configs grouped by type. It is built once in InitModelCacheData and survives ClearCacheData.
    /// </summary>
    private Dictionary<BuildType, List<Map.BuildConfigLO>> m_TypeConfigStore =
        new Dictionary<BuildType, List<Map.BuildConfigLO>>();

    /// <summary>
    /// For each config id, maps a level threshold to an amount limit. The entries are inserted in
    /// reverse of the config's Limit order because GetBuildAmountLimit takes the first threshold
    /// the current level reaches.
    /// </summary>
    private Dictionary<int, Dictionary<int, int>> m_LimitStore =
        new Dictionary<int, Dictionary<int, int>>();

    /// <summary>
    /// Holds the unlocked build and produce id lists. It is the only data SaveCacheData writes.
    /// </summary>
    private BuildModelVo m_ModelVo; // 模型Vo
    private int m_HomeAffectSize; // 主房子的影响范围大小
    private int m_RallyAffectSize; // 集合地点的影响范围大小

    /// <summary>
    /// Daily maintenance per building level, keyed by the level key of DefenseLevelConfigLO.
    /// </summary>
    private Dictionary<int, int> m_MaintainCostStore = new Dictionary<int, int>();
    /// <summary>
    /// Repair cost per building level, from the same config rows.
    /// </summary>
    private Dictionary<int, int> m_RepairCostStore = new Dictionary<int, int>();
    /// <summary>
    /// Level part of the build cost per level. GetBuildCost scales it by each config's
    /// LevelCostRate.
    /// </summary>
    private Dictionary<int, int> m_BuildLevelCostStore = new Dictionary<int, int>();
    
    /// <summary>
    /// Pool of inactive selection renderers. GetSelectRender takes from the front and
    /// RecoverSelectRender puts renderers back.
    /// </summary>
    private List<SpriteRenderer> m_SelectCaches = new List<SpriteRenderer>(); // 选中框

    private int m_DismantleBuildCost; // 拆除建筑消耗
    private int m_MoveBuildCost; // 搬运建筑消耗

    /// <summary>
    /// Created on first use by the BuildAreaRender property.
    /// </summary>
    private BuildAreaRender m_BuildAreaRender;
    /// <summary>
    /// Created on first use by the RangePainter property.
    /// </summary>
    private RangePainter m_RangePainter;

    public Dictionary<long, BuildProxy> BuildStore { get { return m_BuildStore; } }

    /// <summary>
    /// Wall tile data loaded from Resources in InitModelCacheData. GetWallTileSprite picks wall
    /// sprites from it.
    /// </summary>
    private BuildTileData m_WallTileData;
    /// <summary>
    /// The building currently shown as selected. RemoveBuildProxy clears it so the selection never
    /// refers to a removed proxy.
    /// </summary>
    private BuildProxy m_CurSelectBuild;
    
    /// <summary>
    /// Prefab name that GetNewBuildProxy instantiates from the Builds folder.
    /// </summary>
    public const string PrefabName = "Build_Proxy";

    /// <summary>
    /// Also used as the cache key when the unlock data is loaded and saved.
    /// </summary>
    public override string ModelName { get { return "BuildModel"; } }

    /// <summary>
    /// Loads cached unlock data and builds the lookup tables. The guards on the tables let later
    /// calls skip rebuilding them, which avoids Dictionary.Add throwing on keys that are already
    /// present.
    /// </summary>
    public override void InitModelCacheData()
    {
        m_WallTileData = Resources.Load<BuildTileData>("_3Palette/CustomTiles/WallTile");

        // 先读取本地配置
        m_ModelVo = Singleton<UserCacheMananger>.Instance.GetCacheStore<BuildModelVo>(ModelName);
        // A first play has no cached data, so it starts with empty unlock lists that the next loop
        // fills.
        if (m_ModelVo == null)
        {
            m_ModelVo = new BuildModelVo();
        }
        

        #region 解锁列表初始化
        // A build config is unlocked for free when its Parents is null and its ResearchCost is
        // zero or less. Ids already in the list are skipped, so running this on every load adds
        // newly free configs without creating duplicates.
        var buildConfigEnumerator = Map.BuildConfigLO.Dictionary.GetEnumerator();
        while (buildConfigEnumerator.MoveNext())
        {
            if (!m_ModelVo.UnlockBuilds.Contains(buildConfigEnumerator.Current.Key))
            {
                if (buildConfigEnumerator.Current.Value.Parents == null)
                {
                    if (buildConfigEnumerator.Current.Value.ResearchCost <= 0)
                    {
                        m_ModelVo.UnlockBuilds.Add(buildConfigEnumerator.Current.Key);
                    }
                }
            }
        }
        buildConfigEnumerator.Dispose();

        // Same rule for production lines, except that a Parent of zero or less means the line has
        // no parent.
        var produceConfigEnumerator = Actor.ProduceConfigLO.Dictionary.GetEnumerator();
        while (produceConfigEnumerator.MoveNext())
        {
            if (!m_ModelVo.UnlockProduces.Contains(produceConfigEnumerator.Current.Key))
            {
                if (produceConfigEnumerator.Current.Value.Parent <= 0)
                {
                    if (produceConfigEnumerator.Current.Value.ResearchCost <= 0)
                    {
                        m_ModelVo.UnlockProduces.Add(produceConfigEnumerator.Current.Key);
                    }
                }
            }
        }
        produceConfigEnumerator.Dispose();
        
        #endregion 解锁列表初始化

        #region 配置数据初始化

        // The home's affect size comes from the current game mode's WorkSize.
        m_HomeAffectSize = Model<UserModel, UserModelEventType>.Instance.GameModeLo.WorkSize;
        // If the setting is missing, the rally size stays at its default of 0. int.Parse throws on
        // content that is not an integer.
        Common.GameSettingLO item = Common.GameSettingLO.Get("Map_RallyAffectArea");
        if (item != null)
        {
            m_RallyAffectSize = int.Parse(item.Content);
        }

        // The three cost tables are filled in a single pass over the defense level configs, one
        // row per level key.
        if (m_MaintainCostStore.Count <= 0 ||
            m_RepairCostStore.Count <= 0 ||
            m_BuildLevelCostStore.Count <= 0)
        {
            var defenseConfigEnumerator = Defense.DefenseLevelConfigLO.Dictionary.GetEnumerator();
            while (defenseConfigEnumerator.MoveNext())
            {
                m_MaintainCostStore.Add(defenseConfigEnumerator.Current.Key, defenseConfigEnumerator.Current.Value.Maintain);
                m_RepairCostStore.Add(defenseConfigEnumerator.Current.Key, defenseConfigEnumerator.Current.Value.Repair);
                m_BuildLevelCostStore.Add(defenseConfigEnumerator.Current.Key, defenseConfigEnumerator.Current.Value.BuildLevelCost);
            }
            defenseConfigEnumerator.Dispose();
        }

        // The type table and the limit table are filled in the same pass. The limit table is also
        // guarded per config id.
        if (m_TypeConfigStore.Count <= 0)
        {
            var enumerator = Map.BuildConfigLO.Dictionary.GetEnumerator();
            while (enumerator.MoveNext())
            {
                if (!m_TypeConfigStore.ContainsKey(enumerator.Current.Value.Type))
                {
                    m_TypeConfigStore.Add(enumerator.Current.Value.Type, new List<Map.BuildConfigLO>());
                }

                m_TypeConfigStore[enumerator.Current.Value.Type].Add(enumerator.Current.Value);

                if (!m_LimitStore.ContainsKey(enumerator.Current.Key))
                {
                    // Example: if Limit holds {1:2, 3:4, 5:6}, this stores {5:6, 3:4, 1:2}.
                    // GetBuildAmountLimit at level 4 then skips 5 and returns 4 from key 3.
                    m_LimitStore.Add(enumerator.Current.Key, enumerator.Current.Value.Limit.Reverse()
                        .ToDictionary(kv => kv.Key, kv => kv.Value));
                }
            }

            enumerator.Dispose();
        }
        #endregion 配置数据初始化
        
        // If either setting is missing, dismantling or moving keeps a cost of 0.
        Common.GameSettingLO lo = Common.GameSettingLO.Get("Map_DismantleBuildCost");
        if (lo != null)
        {
            m_DismantleBuildCost = int.Parse(lo.Content);
        }
        lo = Common.GameSettingLO.Get("Map_MoveBuildCost");
        if (lo != null)
        {
            m_MoveBuildCost = int.Parse(lo.Content);
        }
    }

    /// <summary>
    /// Turns the map's saved buildings into proxies, then wires the day and tile listeners and
    /// centres the camera.
    /// </summary>
    public void Init()
    {
        Dictionary<long, BuildVo> data = Model<MapModel, MapModelEventType>.Instance.MapVo.Builds;
        if (data != null)
        {
            var enumerator = data.GetEnumerator();
            while (enumerator.MoveNext())
            {
                // With isInit true, UpdateVo only registers the building. Job parsers, rule tiles
                // and work relations come in the second pass below, once every neighbour and every
                // home exists.
                UpdateVo(enumerator.Current.Value, true);
            }
            enumerator.Dispose();
            // From here on, MapVo.Builds and m_DataStore are one dictionary, so later CreateBuild
            // and RemoveBuild calls are reflected in the map data.
            Model<MapModel, MapModelEventType>.Instance.MapVo.Builds = m_DataStore;
        }

        // 家的影响范围
        List<BuildProxy> homes = GetBuild(BuildType.Home);
        Dictionary<long, BuildProxy>.Enumerator buildEnumerator = m_BuildStore.GetEnumerator();
        while (buildEnumerator.MoveNext())
        {
            // Second pass: every building now sees the full map, so wall rule tiles and work
            // relations can take their neighbours into account.
            buildEnumerator.Current.Value.InitJobParser();
            buildEnumerator.Current.Value.UpdateRuleTile();
            buildEnumerator.Current.Value.InitWorkRelation(homes);
        }
        buildEnumerator.Dispose();
        
        // Actor AI for Risker and Visitor units is updated once, after all buildings are in place.
        Singleton<MapManager>.Instance.UpdateActorAi(new UnitType[]
        {
            UnitType.Risker,
            UnitType.Visitor
        });

        // 日更新
        Model<UserModel, UserModelEventType>.Instance.AddEventListener(UserModelEventType.DateDayUpdate, DayUpdateHandler);
        // 地块更新
        Model<MapModel, MapModelEventType>.Instance.AddEventListener(MapModelEventType.TileUpdate, TileUpdateHandler);
        // 定位到矿车站的位置
        BuildProxy build = GetSingleBuild(BuildType.Recruit);
        if (build != null)
        {
            Singleton<CameraManager>.Instance.SetPosition(build.Position.x, build.Position.y);
        }
    }

    /// <summary>
    /// A cell's ground changed: each building whose one-cell ring holds it checks its road access
    /// again, and its job state follows. A building being dismantled keeps its state.
    /// </summary>
    private void TileUpdateHandler(IEventListener<MapModelEventType> target, object args)
    {
        // args carries the changed cell as a boxed Vector2Int. IsPrepareEntry is checked against
        // its world position.
        Vector3 position = Singleton<MapManager>.Instance.GetWorldPosition((Vector2Int)args);
        foreach (BuildProxy build in m_BuildStore.Values)
        {
            if (!build.IsDismantling && build.IsPrepareEntry(position))
            {
                build.UpdateValidState();
                build.UpdateJobState();
            }
        }
    }

    /// <summary>
    /// Charges the whole daily maintenance and shows the amount in a popup. Gold is reduced
    /// whatever its current value.
    /// </summary>
    private void DayUpdateHandler(IEventListener<UserModelEventType> target, object args = null)
    {
        int cost = GetTotalMaintain();
        // 扣除维护费
        Model<WalletModel, WalletModelEvent>.Instance.Gold -= cost;
        // The localized text holds a %cost% placeholder that is replaced with the charged amount.
        string str = LaMgr.GetLa("BuildModel_Pop_DayMaintainCost");
        str = str.Replace("%cost%", cost.ToString());
        Singleton<PopMgr>.Instance.Show(str);
    }

    /// <summary>
    /// 获取所有建筑每日产生的生产费用
    /// </summary>
    /// <returns></returns>
    public int GetTotalMaintain()
    {
        // Sums the per-level maintenance over every registered building, Decorate and Cave
        // included. Example: three level-2 buildings at 5 each give 15. A level with no table
        // entry adds 0.
        int cost = 0;
        Dictionary<long, BuildProxy>.Enumerator enumerator = m_BuildStore.GetEnumerator();
        while (enumerator.MoveNext())
        {
            cost += GetMaintainCost(enumerator.Current.Value.Level);
        }
        enumerator.Dispose();
        return cost;
    }

    /// <summary>
    /// 获取不同等级的维护费
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public int GetMaintainCost(int level)
    {
        // A level that is missing from the table costs nothing.
        if (m_MaintainCostStore.ContainsKey(level))
        {
            return m_MaintainCostStore[level];
        }

        return 0;
    }
    /// <summary>
    /// 获取不同等级的维修费用
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public int GetRepairCost(int level)
    {
        // A level with no repair entry costs 0, which GetRepairAllCost then counts as nothing to
        // repair.
        if (m_RepairCostStore.ContainsKey(level))
        {
            return m_RepairCostStore[level];
        }
        return 0;
    }

    /// <summary>
    /// 获取指定等级的建造费用
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public int GetBuildCost(int id, int level)
    {
        // Example: BuildCost 100, level cost 50 and LevelCostRate 1.5 give 100 + floor(75) = 175.
        // An unknown config or level returns 0, not just the base cost.
        Map.BuildConfigLO lo = Map.BuildConfigLO.Get(id);
        if (lo == null || !m_BuildLevelCostStore.ContainsKey(level))
        {
            return 0;
        }
        return lo.BuildCost + Mathf.FloorToInt(m_BuildLevelCostStore[level] * lo.LevelCostRate);
    }

    /// <summary>
    /// 获取需要修复的建筑集合
    /// </summary>
    /// <returns></returns>
    public List<BuildProxy> GetNeedRepairBuilds()
    {
        // Returns null rather than an empty list when nothing needs repair. Decorate and Cave
        // buildings are never included.
        List<BuildProxy> proxies = null;
        Dictionary<BuildType, List<BuildProxy>>.Enumerator enumerator =
            m_BuildTypeStore.GetEnumerator();
        while (enumerator.MoveNext())
        {
            if (enumerator.Current.Key == BuildType.Decorate
                || enumerator.Current.Key == BuildType.Cave)
            {
                continue;
            }
            List<BuildProxy> list = enumerator.Current.Value;
            for (int i = 0; i < list.Count; i++)
            {
                BuildProxy proxy = list[i];
                // A building needs repair only while its Hp is below its HpMax.
                if (proxy.ProVo.Hp < proxy.ProVo.HpMax)
                {
                    if (proxies == null)
                    {
                        proxies = new List<BuildProxy>();
                    }
                    proxies.Add(proxy);
                }
            }
        }
        enumerator.Dispose();
        return proxies;
    }

    /// <summary>
    /// 获取一键修复所有建筑物的费用
    /// </summary>
    /// <returns></returns>
    public int GetRepairAllCost()
    {
        // Sums the repair cost per damaged building by level. Example: a level-1 building at 10
        // and a level-3 building at 30 give 40.
        int cost = 0;
        List<BuildProxy> proxies = GetNeedRepairBuilds();
        if (proxies != null)
        {
            for (int i = 0; i < proxies.Count; i++)
            {
                cost += GetRepairCost(proxies[i].Level);
            }
        }
        return cost;
    }

    public void RepairAllBuilds()
    {
        // A total of 0 means no popup charge and no healing. That also covers damaged buildings
        // whose levels have no repair cost.
        int cost = GetRepairAllCost();
        if (cost <= 0)
        {
            // 没有需要修复的建筑物
            Singleton<PopMgr>.Instance.Show(LaMgr.GetLa("BuildModel_Pop_WithNoNeedForRepair"));
            return;
        }
        // Gold is checked before anything changes, so a short balance leaves every building
        // damaged and the wallet untouched.
        if (Model<WalletModel, WalletModelEvent>.Instance.Gold < cost)
        {
            Singleton<PopMgr>.Instance.Show(LaMgr.GetLa("Common_Pop_NotEnoughGold"));
            return;
        }
        // 扣除维护费
        Model<WalletModel, WalletModelEvent>.Instance.Gold -= cost;
        // The cost is logged as a negative amount, matching the gold that was removed.
        Model<UserModel, UserModelEventType>.Instance.AddOtherCostLog(-cost);
        string str = LaMgr.GetLa("BuildModel_Pop_RepairAllCost");
        str = str.Replace("%cost%", cost.ToString());
        Singleton<PopMgr>.Instance.Show(str);
        
        // The list is fetched again after payment, and each building is restored to its HpMax.
        List<BuildProxy> proxies = GetNeedRepairBuilds();
        if (proxies != null)
        {
            for (int i = 0; i < proxies.Count; i++)
            {
                BuildProxy proxy = proxies[i];
                proxy.FixHp(proxy.ProVo.HpMax);
            }
        }
    }

    /// <summary>
    /// 获取墙壁的Tile
    /// </summary>
    /// <param name="isoPosition"></param>
    /// <returns></returns>
    public Sprite GetWallTileSprite(Vector2Int isoPosition)
    {
        // The sprite comes from the wall tile data, using the map model and the cell, with the
        // Wall type.
        return m_WallTileData.GetTile(Model<MapModel, MapModelEventType>.Instance,
            BuildType.Wall, isoPosition);
    }

    public BuildTileData GetWallTileData()
    {
        return m_WallTileData;
    }

    /// <summary>
    /// 利用默认建筑配置点，获取建筑Vo
    /// </summary>
    /// <param name="config"></param>
    /// <returns></returns>
    public BuildVo GetBuildVoFromDefaultConfig(DefaultBuildConfig config, int level = 1)
    {
        // Ids come from the SystemModel sequence under the map model's name.
        BuildVo vo = new BuildVo();
        vo.Id = Model<SystemModel, BaseModelEvent>.Instance.GetId(Model<MapModel, MapModelEventType>.Instance.ModelName);
        vo.BaseId = config.BaseId;
        vo.IsoPosition = new Vector2Int(config.x, config.y);
        vo.Direction = config.Direction;
        vo.Level = level;
        // A config with productions starts on its first production as the job task.
        Map.BuildConfigLO lo = Map.BuildConfigLO.Get(vo.BaseId);
        if (lo.Produces != null && lo.Produces.Count > 0)
        {
            // 默认制作第一个类型
            vo.JobTask = lo.Produces[0];
        }
        // Combat values depend on the config type and the given level, which defaults to 1.
        vo.ProVo = Model<BattleModel, BaseModelEvent>.Instance.GetBuildProVo(lo.Type, level);
        return vo;
    }

    /// <summary>
    /// Builds a bare vo for a new placement. Level, JobTask and ProVo keep their defaults here.
    /// </summary>
    public BuildVo GetBuildVoFromLo(Map.BuildConfigLO lo, Vector2Int isoPosition)
    {
        BuildVo vo = new BuildVo();
        vo.Id = Model<SystemModel, BaseModelEvent>.Instance.GetId(Model<MapModel, MapModelEventType>.Instance.ModelName);
        vo.BaseId = lo.id;
        vo.IsoPosition = isoPosition;
        // There is an even chance of facing Right or Down.
        vo.Direction = RandomUtils.GetRandomHit(0.5f) ? DirectionType.Right : DirectionType.Down;
        return vo;
    }

    /// <summary>
    /// Goes through the full UpdateVo refresh. If a proxy with this id already exists, nothing
    /// happens.
    /// </summary>
    public void CreateBuild(BuildVo vo, bool isPreview = false)
    {
        UpdateVo(vo, false, isPreview);
    }

    // 分配住宅
    public void AssignHome(long buildId, long actorId)
    {
        // Binds one resident to a home through the proxy's single BindWorker. An actorId of 0 or
        // less only frees the home.
        BuildProxy proxy = GetBuild(buildId);
        if (proxy == null)
        {
            return;
        }
        // Assigning the current occupant again does nothing.
        if (proxy.BindWorker.Equals(actorId))
        {
            return;
        }
        // The current occupant is released first, which clears both their Home and this
        // BindWorker.
        if (proxy.BindWorker > 0)
        {
            RelieveHome(proxy.BindWorker);
        }
        if (actorId > 0)
        {
            // The new actor leaves any previous home first, so an actor holds at most one home.
            RelieveHome(actorId);
            proxy.BindWorker = actorId;
            ResidentActor actor = Singleton<MapManager>.Instance.GetUnit<RiskerActor>(actorId);
            if (actor != null)
            {
                actor.Home = buildId;
            }
            
            DispatchEvent(BuildModelEventType.AssignUpdate);
            DispatchEvent(BuildModelEventType.AssignHome, proxy.Id);
        }
    }

    /// <summary>
    /// 对指定的居民解除家的分配
    /// </summary>
    /// <param name="actorId"></param>
    public void RelieveHome(long actorId)
    {
        // Does something only when the actor exists and has a home. It clears both sides of the
        // link, and the events carry the old building id.
        ResidentActor actor = Singleton<MapManager>.Instance.GetUnit<RiskerActor>(actorId);
        if (actor != null && actor.Home > 0)
        {
            long buildId = actor.Home;
            BuildProxy proxy = GetBuild(actor.Home);
            if (proxy != null)
            {
                proxy.BindWorker = 0;
            }

            actor.Home = 0;
            DispatchEvent(BuildModelEventType.AssignUpdate);
            DispatchEvent(BuildModelEventType.AssignHome, buildId);
        }
    }
    
    // 分配生产工人
    public void AssignProduceWork(long buildId, long actorId)
    {
        // Binds one production worker through BindWorker. AssignUpdate is sent even when actorId
        // is 0 or less and only the old worker was released.
        BuildProxy proxy = GetBuild(buildId);
        if (proxy == null)
        {
            return;
        }
        if (proxy.BindWorker.Equals(actorId))
        {
            return;
        }
        if (proxy.BindWorker > 0)
        {
            // RelieveProduceWork releases that worker from every building in its AssignWorks, not
            // just from this one.
            RelieveProduceWork(proxy.BindWorker);
        }
        if (actorId > 0)
        {
            // Releases the new worker's other assignments, so a worker holds one production place
            // at a time.
            RelieveProduceWork(actorId);
            proxy.BindWorker = actorId;
            ResidentActor actor = Singleton<MapManager>.Instance.GetUnit<RiskerActor>(actorId);
            if (actor != null)
            {
                actor.AddAssignWork(proxy);
            }
        }
        DispatchEvent(BuildModelEventType.AssignUpdate);
    }

    /// <summary>
    /// 对指定的居民解除生产分配
    /// </summary>
    /// <param name="actorId"></param>
    public void RelieveProduceWork(long actorId)
    {
        // Unbinds the actor from each building in its AssignWorks, then empties the list. The
        // event is sent only when the actor is found.
        ResidentActor actor = Singleton<MapManager>.Instance.GetUnit<RiskerActor>(actorId);
        if (actor != null)
        {
            if (actor.AssignWorks != null && actor.AssignWorks.Count > 0)
            {
                for (int i = 0; i < actor.AssignWorks.Count; i++)
                {
                    BuildProxy proxy = actor.AssignWorks[i];
                    if (proxy != null)
                    {
                        proxy.RemoveBindWorker(actorId);
                    }
                }
                actor.AssignWorks.Clear();
            }
            DispatchEvent(BuildModelEventType.AssignUpdate);
        }
    }

    // 分配操作台工人
    public void AssignRallyWork(long buildId, long actorId)
    {
        // Rally buildings can hold several workers through BindWorkers. A worker who is already
        // bound is a no-op.
        BuildProxy proxy = GetBuild(buildId);
        if (proxy == null)
        {
            return;
        }
        if (proxy.BindWorkers != null && proxy.BindWorkers.Contains(actorId))
        {
            return;
        }
        if (actorId > 0)
        {
            // Joining a rally building drops every other assignment the actor had.
            RelieveProduceWork(actorId);// 取消原来的分配生产工作
            proxy.AddBindWorker(actorId);
            ResidentActor actor = Singleton<MapManager>.Instance.GetUnit<RiskerActor>(actorId);
            if (actor != null)
            {
                actor.AddAssignWork(proxy);
                // The AI is refreshed so the actor acts on the new assignment right away.
                actor.UpdateAi();
            }
        }
        DispatchEvent(BuildModelEventType.AssignUpdate);
    }
    
    // (兼职能工作的操作台，指派成固定的生产间，会导致其不能兼职工作)
    /// <summary>
    /// 对指定的居民解除操作台工人分配
    /// </summary>
    /// <param name="actorId"></param>
    public void RelieveRallyWork(long actorId)
    {
        // Same unbinding as RelieveProduceWork: the actor leaves every assigned building and its
        // AssignWorks is cleared.
        ResidentActor actor = Singleton<MapManager>.Instance.GetUnit<RiskerActor>(actorId);
        if (actor != null)
        {
            if (actor.AssignWorks != null && actor.AssignWorks.Count > 0)
            {
                for (int i = 0; i < actor.AssignWorks.Count; i++)
                {
                    BuildProxy proxy = actor.AssignWorks[i];
                    if (proxy != null)
                    {
                        proxy.RemoveBindWorker(actorId);
                    }
                }
                actor.AssignWorks.Clear();
            }
            DispatchEvent(BuildModelEventType.AssignUpdate);
        }
    }

    /// <summary>
    /// Registers one building in all stores. If the id is already in m_DataStore, the stored vo is
    /// kept and the passed one is ignored for data. If a proxy already exists, nothing further
    /// runs.
    /// </summary>
    private void UpdateVo(BuildVo vo, bool isInit = false, bool isPreview = false)
    {
        if (!m_DataStore.ContainsKey(vo.Id))
        {
            m_DataStore.Add(vo.Id, vo);
        }
        
        if (!HasBuild(vo.Id))
        {
            BuildProxy build = GetNewBuildProxy();
            // The proxy is filled from the vo before any store reads its Id, IsoPosition or Lo.
            build.UpdateInfo(vo);

            ANode node = Model<MapModel, MapModelEventType>.Instance.GetNode(vo.IsoPosition);
            // Only the anchor node changes, and a cell that is still unknown keeps its state.
            // Decorate and Cave stay walkable, while every other type blocks pathing.
            if (node != null && !Singleton<MapManager>.Instance.IsUnknown(node.IsoPosition))
            {
                node.Type = (build.Lo.Type == BuildType.Decorate || build.Lo.Type == BuildType.Cave) ? AStarNodeState.Walkable : AStarNodeState.Blocked;
                // 刷新地图显示
                Model<MapModel, MapModelEventType>.Instance.RefreshTiles(node.x,node.y);
            }

            // 将数据存进字典
            if (!m_BuildStore.ContainsKey(build.Id))
            {
                m_BuildStore.Add(build.Id, build);
            }
            
            // 位置Key
            if (!m_BuildPositionStore.ContainsKey(build.IsoPosition))
            {
                m_BuildPositionStore.Add(build.IsoPosition, build);
            }

            // 类型Key
            if (!m_BuildTypeStore.ContainsKey(build.Lo.Type))
            {
                m_BuildTypeStore.Add(build.Lo.Type, new List<BuildProxy>());
            }
            List<BuildProxy> list = m_BuildTypeStore[build.Lo.Type];
            if (!list.Contains(build))
            {
                list.Add(build);
            }

            // The proxy becomes a map unit before homes are allotted and AI is refreshed.
            Singleton<MapManager>.Instance.AddUnit(build, true);

            // A new home takes the first resident who has no home.
            AllotHome(build);

            // During Init these steps are deferred to Init's second pass. A preview still gets its
            // rule tile but no job parser.
            if (!isInit)
            {
                // 预览模式下不产出工作命令
                if (!isPreview)
                {
                    build.InitJobParser();
                }

                // The own rule tile is set before the neighbouring walls are refreshed, since
                // their shapes look at this cell.
                build.UpdateRuleTile();

                // 刷新周边墙壁,而且依赖于周边的其他墙壁条件，所以该刷新和以下逻辑必须放在更新队列的最后
                RefreshWallTiles(build.IsoPosition.x, build.IsoPosition.y);

                #region 刷新逻辑，最好放在此之后

                // A hotel without a task is given any unlocked town, if one exists.
                if (build.Lo.Type == BuildType.Hotel && build.Vo.JobTask <= 0)
                {
                    TownVo townVo = Model<VisitorModel, VisitorModelEventType>.Instance.GetAnyUnlockTownVo();
                    if (townVo != null)
                    {
                        build.SetJobTask(townVo.Id);
                    }
                }
                
                // Work relations are computed against all current homes.
                build.InitWorkRelation(GetBuild(BuildType.Home));

                DispatchEvent(BuildModelEventType.AddBuild, vo.Id);

                DispatchEvent(BuildModelEventType.AmountUpdate);

                Singleton<MapManager>.Instance.UpdateActorAi();

                #endregion 刷新逻辑，最好放在此之后

            }
        }
    }

    /// <summary>
    /// Refreshes the walls around a cell. Example: x=5, y=7 visits x 4..6 and y 6..8 but skips
    /// (5,7). Only buildings anchored on those cells are found, because GetBuild(i, j) reads the
    /// position store.
    /// </summary>
    public void RefreshWallTiles(int x, int y)
    {
        //更新墙壁
        RectInt rectInt = new RectInt(x - 1, y - 1, 3, 3);
        for (int i = rectInt.xMin; i < rectInt.xMax; i++)
        {
            for (int j = rectInt.yMin; j < rectInt.yMax; j++)
            {
                if (i.Equals(x) && j.Equals(y))
                {
                    continue;
                }
                BuildProxy proxy = GetBuild(i, j);
                if (proxy != null)
                {
                    if (proxy.Lo.Type.Equals(BuildType.Wall))
                    {
                        proxy.UpdateRuleTile();
                    }
                }
            }
        }
    }

    public void RemoveBuild(long id)
    {
        if (m_DataStore.ContainsKey(id))
        {
            // Sent while the building is still in the stores, so listeners can still look it up.
            DispatchEvent(BuildModelEventType.RemoveBuild, id);

            // The data entry goes before the proxy. Because the store is shared, MapVo.Builds
            // loses the entry too.
            m_DataStore.Remove(id);
            RemoveBuildProxy(id);

            DispatchEvent(BuildModelEventType.AmountUpdate);
        }
    }

    /// <summary>
    /// Undoes everything UpdateVo set up, plus the ground, worker and visitor links. It returns
    /// early for an unknown id.
    /// </summary>
    private void RemoveBuildProxy(long id)
    {
        if (!m_BuildStore.ContainsKey(id))
        {
            return;
        }
        BuildProxy target = m_BuildStore[id];
        // Clears the selection so it never points at a destroyed proxy.
        if (m_CurSelectBuild == target)
        {
            m_CurSelectBuild = null;
        }
        // 从生产队列中移除
        if (target.JobType != JobType.None)
        {
            // A building with a job type is dropped from the job cache before its parser is
            // removed.
            Model<JobModel, BaseModelEvent>.Instance.RemoveJobCache(target.JobType, target);
        }
        target.RemoveJobParser();
        // The whole occupied rect is reset to buildable grass, with the maximum bounds exclusive.
        // Example: x=3, y=4, width 2, height 2 resets (3,4), (4,4), (3,5) and (4,5).
        RectInt rect = target.OccupationRect();
        int xMin = rect.x;
        int xMax = rect.x + rect.width;
        int yMin = rect.y;
        int yMax = rect.y + rect.height;
        for (int i = xMin; i < xMax; i++)
        {
            for (int j = yMin; j < yMax; j++)
            {
                ANode node = Model<MapModel, MapModelEventType>.Instance.GetNode(i, j);
                if (node != null)
                {
                    Singleton<MapManager>.Instance.FillMapTile(i, j, TileRuleType.Grass, AStarNodeState.Buildable);
                }
            }
        }

        // 将数据从字典中移除
        m_BuildStore.Remove(target.Id);
        // 位置Key
        if (m_BuildPositionStore.ContainsKey(target.IsoPosition))
        {
            m_BuildPositionStore.Remove(target.IsoPosition);
        }

        // 类型Key
        if (m_BuildTypeStore.ContainsKey(target.Lo.Type))
        {
            List<BuildProxy> list = m_BuildTypeStore[target.Lo.Type];
            if (list != null && list.Contains(target))
            {
                list.Remove(target);
            }
        }

        // 拆除建筑需要让已绑定的工作者解除绑定
        if (target.Vo.BindWorkers.Count > 0)
        {
            for (int i = 0, size = target.Vo.BindWorkers.Count; i < size; i++)
            {
                ResidentActor actor = Singleton<MapManager>.Instance.GetUnit<ResidentActor>(target.Vo.BindWorkers[i]);
                if (actor != null)
                {
                    if (actor.Home == target.Vo.Id)
                    {
                        actor.Home = 0;
                    }
                    actor.RemoveAssignWork(target);
                    switch (target.Lo.Type)
                    {
                        case BuildType.Home:
                            actor.Home = 0;
                            break;
                    }
                }
            }
        }

        // 将会将已经进入这个房子的工作中的居民置为重新设定状态
        if (target.Lo.Type != BuildType.Cave && target.EntryList != null && target.EntryList.Count > 0)
        {
            for (int i = 0; i < target.EntryList.Count; i++)
            {
                IActor actor = Singleton<MapManager>.Instance.GetUnit<IActor>(target.EntryList[i]);
                if (actor != null)
                {
                    actor.IdeaStateType = IdeaStateType.Reset;
                }
            }
        }

        // 旅馆移除
        if (target.Lo.Type == BuildType.Hotel)
        {
            // Visitor groups are keyed by the hotel's building id.
            Model<VisitorModel, VisitorModelEventType>.Instance.RemoveVisitorGroup(id);
        }


        // The unit leaves the map last, then actor AI is refreshed so pathing sees the freed
        // cells.
        Singleton<MapManager>.Instance.RemoveUnit(target);

        Singleton<MapManager>.Instance.UpdateActorAi();
    }

    /// <summary>
    /// An empty home takes the first resident in GetResidentList order whose Home is 0 or less.
    /// </summary>
    public void AllotHome(BuildProxy proxy)
    {
        if (proxy != null && proxy.Lo.Type == BuildType.Home)
        {
            if (proxy.BindWorker <= 0)
            {
                List<long> residents = Model<RiskerModel, RiskerModelEvent>.Instance.GetResidentList();
                if (residents != null && residents.Count > 0)
                {
                    for (int i = 0, size = residents.Count; i < size; i++)
                    {
                        RiskerActor actor = Singleton<MapManager>.Instance.GetUnit<RiskerActor>(residents[i]);
                        if (actor != null && actor.Home <= 0)
                        {
                            AssignHome(proxy.Id, actor.Id);
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// A homeless resident takes the first Home building, in registration order, that has no
    /// BindWorker.
    /// </summary>
    public void AllotHome(RiskerActor actor)
    {
        if (actor != null && actor.Home <= 0)
        {
            List<BuildProxy> proxies = GetBuild(BuildType.Home);
            if (proxies != null && proxies.Count > 0)
            {
                for (int i = 0, size = proxies.Count; i < size; i++)
                {
                    BuildProxy proxy = proxies[i];
                    if (proxy.BindWorker <= 0)
                    {
                        AssignHome(proxy.Id, actor.Id);
                        break;
                    }
                }
            }
        }
    }

    public BuildVo GetBuildVo(long id)
    {
        if (m_DataStore.ContainsKey(id))
        {
            return m_DataStore[id];
        }
        return null;
    }

    /// <summary>
    /// Returns the live stored list, or null when no building of this type was ever registered. A
    /// type whose buildings were all removed returns an empty list.
    /// </summary>
    public List<BuildProxy> GetBuild(BuildType type)
    {
        if (m_BuildTypeStore.ContainsKey(type))
        {
            return m_BuildTypeStore[type];
        }
        return null;
    }

    /// <summary>
    /// Concatenates the lists of every type not in the given list. It returns null only when no
    /// such type was ever registered, and empty lists can make the result empty but not null.
    /// </summary>
    public List<BuildProxy> GetBuildWithout(List<BuildType> list)
    {
        List<BuildProxy> proxies = null;
        Dictionary<BuildType, List<BuildProxy>>.Enumerator enumerator =
            m_BuildTypeStore.GetEnumerator();
        while (enumerator.MoveNext())
        {
            if (list.Contains(enumerator.Current.Key))
            {
                continue;
            }

            if (proxies == null)
            {
                proxies = new List<BuildProxy>();
            }
            proxies.AddRange(enumerator.Current.Value);
        }
        enumerator.Dispose();
        return proxies;
    }

    /// <summary>
    /// The first building registered for the type, or null.
    /// </summary>
    public BuildProxy GetSingleBuild(BuildType type)
    {
        if (m_BuildTypeStore.ContainsKey(type))
        {
            List<BuildProxy> proxies = m_BuildTypeStore[type];
            if (proxies != null && proxies.Count > 0)
            {
                return proxies[0];
            }
        }
        return null;
    }

    public bool HasBuild(long id)
    {
        return m_BuildStore.ContainsKey(id);
    }

    /// <summary>
    /// True only when a building is anchored at the cell. Other cells of its footprint do not
    /// count.
    /// </summary>
    public bool HasBuild(int x, int y)
    {
        return m_BuildPositionStore.ContainsKey(new Vector2Int(x, y));
    }

    public bool HasBuild(BuildType type)
    {
        return m_BuildTypeStore.ContainsKey(type) && m_BuildTypeStore[type].Count > 0;
    }

    /// <summary>
    /// Counts buildings of one config id across all types.
    /// </summary>
    public int GetBuildAmount(int baseId)
    {
        if (m_BuildStore.Count > 0)
        {
            int amount = 0;
            Dictionary<long, BuildProxy>.Enumerator enumerator = m_BuildStore.GetEnumerator();
            while (enumerator.MoveNext())
            {
                if (enumerator.Current.Value.Lo.id == baseId)
                {
                    amount++;
                }
            }
            enumerator.Dispose();
            return amount;
        }
        return 0;
    }

    /// <summary>
    /// Counts all buildings except Cave and Decorate.
    /// </summary>
    public int GetBuildAmount()
    {
        int amount = 0;
        Dictionary<long, BuildProxy>.Enumerator enumerator = m_BuildStore.GetEnumerator();
        while (enumerator.MoveNext())
        {
            if (enumerator.Current.Value.Lo.Type != BuildType.Cave &&
                enumerator.Current.Value.Lo.Type != BuildType.Decorate)
            {
                amount++;
            }
        }
        enumerator.Dispose();
        return amount;
    }

    public BuildProxy GetBuild(long id)
    {
        if (m_BuildStore.ContainsKey(id))
        {
            return m_BuildStore[id];
        }
        return null;
    }

    public BuildProxy GetBuild(int x, int y)
    {
        return GetBuild(new Vector2Int(x, y));
    }

    public BuildProxy GetBuild(Vector2Int isoPosition)
    {
        if (m_BuildPositionStore.ContainsKey(isoPosition))
        {
            return m_BuildPositionStore[isoPosition];
        }
        return null;
    }

    /// <summary>
    /// Instantiates the building prefab and runs Impl. The proxy is not in any store until UpdateVo
    /// adds it.
    /// </summary>
    public BuildProxy GetNewBuildProxy()
    {
        GameObject obj = (GameObject)GameObject.Instantiate(Singleton<GameResMgr>.Instance.GetPrefab(PrefabName, PrefabSubFolderName.Builds));
        BuildProxy proxy = obj.GetComponent<BuildProxy>();
        proxy.Impl();
        return proxy;
    }

    public List<Map.BuildConfigLO> GetConfigLo(BuildType type)
    {
        if (m_TypeConfigStore.ContainsKey(type))
        {
            return m_TypeConfigStore[type];
        }
        return null;
    }

    public override void SaveCacheData()
    {
        // Only the unlock data is written here. Building data lives in MapVo.Builds.
        Singleton<UserCacheMananger>.Instance.SaveCache(ModelName, null, m_ModelVo);
    }

    /// <summary>
    /// Empties the four building stores. Config, cost and limit tables and m_ModelVo are kept, so a
    /// later InitModelCacheData skips rebuilding the tables.
    /// </summary>
    public override void ClearCacheData()
    {
        Model<UserModel, UserModelEventType>.Instance.RemoveEventListener(UserModelEventType.DateDayUpdate, DayUpdateHandler);

        m_DataStore.Clear();
        m_BuildStore.Clear();
        m_BuildPositionStore.Clear();
        m_BuildTypeStore.Clear();
        base.ClearCacheData();
    }

    public List<Vector3> FindPathToBuild(Vector3 position, BuildProxy proxy)
    {
        return proxy.FindPath(position, true);
    }

    /// <summary>
    /// Returns the first building of the type that has a path from the position, or null.
    /// </summary>
    public BuildProxy GetNearValidBuildProxy(Vector3 position, BuildType type)
    {
        List<BuildProxy> proxies = GetBuild(type);
        if (proxies != null && proxies.Count > 0)
        {
            Vector2Int isoPosition = Singleton<MapManager>.Instance.GetIsoPosition(position);
            BuildProxy target = null;
            int size = proxies.Count;
            for (int i = 0; i < size; i++)
            {
                target = proxies[i];
                // The straight-line distance in grid cells is stored on each proxy as PathDistance
                // for the sort below.
                float distance = Vector2Int.Distance(isoPosition, target.IsoPosition);
                target.PathDistance = distance;
            }
            // Sorts the shared type list in place using BuildProxy's own ordering. The order seen
            // by GetBuild(type) and GetSingleBuild changes as well.
            proxies.Sort();
            for (int i = 0; i < size; i++)
            {
                if (FindPathToBuild(position, proxies[i]) != null)
                {
                    return proxies[i];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// 是否解锁
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public bool IsUnlockBuild(int id)
    {
        // An id of 0 or less counts as unlocked, meaning there is no requirement.
        if (id <= 0)
        {
            return true;
        }
        return m_ModelVo.UnlockBuilds.Contains(id);
    }

    /// <summary>
    /// 是否解锁以上所有提供的建筑
    /// </summary>
    /// <param name="builds"></param>
    /// <returns></returns>
    public bool IsUnlockBuilds(List<int> builds)
    {
        // A null or empty list counts as fully unlocked.
        if (builds != null && builds.Count > 0)
        {
            for (int i = 0, size = builds.Count; i < size; i++)
            {
                if (!IsUnlockBuild(builds[i]))
                {
                    return false;
                }
            }
            return true;
        }
        return true;
    }

    /// <summary>
    /// 是否解锁产线
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public bool IsUnlockProduce(int id)
    {
        return m_ModelVo.UnlockProduces.Contains(id);
    }

    /// <summary>
    /// 解锁建筑
    /// </summary>
    /// <param name="id"></param>
    public void UnlockBuild(int id)
    {
        // The config is looked up without a null check. Research is compared before anything
        // changes.
        Map.BuildConfigLO lo = Map.BuildConfigLO.Get(id);
        if (Model<WalletModel, WalletModelEvent>.Instance.Research < lo.ResearchCost)
        {
            // 研究点数不足，解锁失败
            Singleton<PopMgr>.Instance.Show(LaMgr.GetLa("Common_Pop_NotEnoughResearchPoint"));
            return;
        }
        
        // An id that is already unlocked costs nothing even after passing the research check.
        if (!m_ModelVo.UnlockBuilds.Contains(id))
        {
            m_ModelVo.UnlockBuilds.Add(id);
            // 扣除研究点数
            Model<WalletModel, WalletModelEvent>.Instance.Research -= lo.ResearchCost;
            // The research spent is logged as a negative amount.
            Model<UserModel, UserModelEventType>.Instance.AddResearchCostLog(-lo.ResearchCost);
            
            DispatchEvent(BuildModelEventType.BuildUnlockUpdate, id);
        }
    }
    
    /// <summary>
    /// 解锁生产
    /// </summary>
    /// <param name="id"></param>
    public void UnlockProduce(int id)
    {
        // Same flow as UnlockBuild, but for production lines and the produce unlock list.
        Actor.ProduceConfigLO lo = Actor.ProduceConfigLO.Get(id);
        if (Model<WalletModel, WalletModelEvent>.Instance.Research < lo.ResearchCost)
        {
            // 研究点数不足，解锁失败
            Singleton<PopMgr>.Instance.Show(LaMgr.GetLa("Common_Pop_NotEnoughResearchPoint"));
            return;
        }
        
        if (!m_ModelVo.UnlockProduces.Contains(id))
        {
            m_ModelVo.UnlockProduces.Add(id);
            // 扣除研究点数
            Model<WalletModel, WalletModelEvent>.Instance.Research -= lo.ResearchCost;
            Model<UserModel, UserModelEventType>.Instance.AddResearchCostLog(-lo.ResearchCost);
            
            DispatchEvent(BuildModelEventType.ProduceUnlockUpdate, id);
        }
    }

    /// <summary>
    /// Returns 0 when the config has no limits or the current level reaches no threshold.
    /// </summary>
    public int GetBuildAmountLimit(int id)
    {
        int limit = 0;
        if (m_LimitStore.ContainsKey(id))
        {
            int curLevel = 0;
            // The level comes from the explore rule keyed by the number of enabled map parts. A
            // missing row means level 0.
            Map.ExploreRuleLO lo = Map.ExploreRuleLO.Get(Singleton<MapManager>.Instance.MapPartEnableAmount);
            if (lo != null)
            {
                curLevel = lo.Level;
            }
            var enumerator = m_LimitStore[id].GetEnumerator();
            while (enumerator.MoveNext())
            {
                // The first entry whose threshold the level reaches wins. This depends on the
                // reversed insertion done in InitModelCacheData.
                if (curLevel >= enumerator.Current.Key)
                {
                    limit = enumerator.Current.Value;
                    break;
                }
            }
            enumerator.Dispose();
        }
        return limit;
    }

    public int GetHomeAffectSize()
    {
        return m_HomeAffectSize;
    }

    public int GetRallyAffectSize()
    {
        return m_RallyAffectSize;
    }

    public int GetDismantleBuildCost()
    {
        return m_DismantleBuildCost;
    }

    public int GetMoveBuildCost()
    {
        return m_MoveBuildCost;
    }
    
    

    public BuildAreaRender BuildAreaRender
    {
        get
        {
            // Unity's overloaded null check also treats a destroyed object as null, so a destroyed
            // renderer is recreated.
            if (m_BuildAreaRender == null)
            {
                GameObject obj = GameObject.Instantiate(Singleton<GameResMgr>.Instance.GetPrefab("BuildAreaRender", PrefabSubFolderName.MapTiles)) as GameObject;
                m_BuildAreaRender = obj.GetComponent<BuildAreaRender>();
            }
            return m_BuildAreaRender;
        }
    }

    public RangePainter RangePainter
    {
        get
        {
            if (m_RangePainter == null)
            {
                GameObject gameObject = new GameObject("RangePainter");
                m_RangePainter = gameObject.AddComponent<RangePainter>();
            }
            return m_RangePainter;
        }
    }

    public void SetSelectBuild(BuildProxy build)
    {
        // The previous selection is turned off only when a different building, or none, is chosen.
        // Reselecting the same building keeps it selected and reopens its panel.
        if (m_CurSelectBuild != null && m_CurSelectBuild != build)
        {
            m_CurSelectBuild.IsSelectBuild = false;
            m_CurSelectBuild.IsShowAffectArea = false;
            m_CurSelectBuild = null;
        }
        Type type = typeof(BottomMenuPanel);
        Type selectType = typeof(SelectBuildMenuPanel);
        // A null build closes the selection panel and, in Common input mode, reopens the bottom
        // menu if it is closed.
        if (build == null)
        {
            Singleton<UIManager>.Instance.Close(selectType);
            // 关闭选中菜单后判断如果建造菜单没有打开则重新打开建造菜单
            if (Singleton<InputManager>.Instance.Type == InputType.Common)
            {
                if (!Singleton<UIManager>.Instance.IsOpen(type))
                {
                    Singleton<UIManager>.Instance.Open(type, LayerType.Menu);
                }
            }
            return;
        }

        // Homes show their affect area while selected.
        if (build.Lo.Type == BuildType.Home)
        {
            build.IsShowAffectArea = true;
        }
        m_CurSelectBuild = build;
        m_CurSelectBuild.IsSelectBuild = true;
        // The camera moves to the building and keeps its current zoom.
        Singleton<CameraManager>.Instance.TransitionTo(Singleton<CameraManager>.Instance.Zoom,
            m_CurSelectBuild.Position.x, m_CurSelectBuild.Position.y);
        Singleton<UIManager>.Instance.Close(type);
        Singleton<UIManager>.Instance.Open(selectType, LayerType.Menu, build.Id);
    }

    /// <summary>
    /// 由唯一ID选择建筑
    /// </summary>
    /// <param name="id"></param>
    public void SetSelectBuild(long id = 0)
    {
        // An id of 0 or an unknown id resolves to null, which clears the selection.
        BuildProxy build = GetBuild(id);
        SetSelectBuild(build);
    }

    public SpriteRenderer GetSelectRender()
    {
        // With the pool empty, a fresh renderer is instantiated and handed out. A pooled renderer
        // comes back still inactive.
        if (m_SelectCaches.Count <= 0)
        {
            GameObject obj = UnityEngine.Object.Instantiate(Singleton<GameResMgr>.Instance.GetPrefab("BuildSelectRender", PrefabSubFolderName.MapTiles)) as GameObject;
            return obj.GetComponent<SpriteRenderer>();
        }
        
        SpriteRenderer render = m_SelectCaches[0];
        m_SelectCaches.RemoveAt(0);
        return render;
    }

    public void RecoverSelectRender(SpriteRenderer render)
    {
        // Null renderers and renderers already in the pool are ignored, so the pool never holds
        // duplicates.
        if (render == null)
        {
            return;
        }
        if (!m_SelectCaches.Contains(render))
        {
            // Deactivated and parented under the shared cache transform until it is reused.
            render.gameObject.SetActive(false);
            m_SelectCaches.Add(render);
            
            render.transform.SetParent(Singleton<GameResMgr>.Instance.CacheTransform);
        }
    }
}
