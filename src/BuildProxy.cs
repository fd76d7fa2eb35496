/*
 * Runtime map building that joins a BuildVo (saved state) with the BuildConfigLO looked up by the
 * vo's BaseId, on a pooled GameObject. It drives the skin, tile placement, road connection, item
 * store, worker links, tower attacks and timed dismantling. UpdateInfo is the main entry: it swaps
 * the skin, places the building and checks validity, and unless previewing it also loads the
 * store, adds collider and HP bar and sets up range handlers. InitJobParser is a separate call
 * that needs m_Lo and m_Vo and picks a job parser or resumes a dismantle. The vo's CooldownTime is
 * shared: attacks use it as a delay, while SetCoolTime and StartCoolTime store an end timestamp in
 * it that OnLateUpdate polls. SetInvalid and Recover tear the runtime parts down, and Recover also
 * returns pooled parts and destroys this component.
 */
using Actor.AIs.DecisionType;
using DG.Tweening;
using Map.TreeVo;
using System;
using System.Collections.Generic;
using Common;
using UnityEngine;

/// <summary>
/// ExecuteInEditMode makes Unity run Awake and Start in the editor as well, so the child lookups
/// and the DefaultBuildMono placement in Start also apply to buildings placed in a scene while
/// editing.
/// </summary>
[ExecuteInEditMode]
public class BuildProxy : MonoBehaviourEventListener<BuildUpdateType>, IComparable<IUnit>, IUnit, IPoolInstance, ILateUpdate, IMonoHandler
{
    //--- Protected属性值
    protected Vector2Int m_IsoPosition = Vector2Int.zero;
    /// <summary>
    /// Footprint in tiles, width along x and height along y; it must be set before placement
    /// because IsoPosition uses it to fix the world Z.
    /// </summary>
    protected Vector2Int m_Size = Vector2Int.one;
    /// <summary>
    /// Result of UpdateValidState: the tile under the building has a known part type and, when the
    /// config asks for it, a road borders the footprint. Road queries return nothing while it is
    /// false.
    /// </summary>
    protected bool m_IsValid;
    /// <summary>
    /// Layer that the Layer property pushes to the GameObject, skin and HP bar; 10 matches the
    /// layer UpdateInfo gives a new skin.
    /// </summary>
    protected int m_Layer = 10;
    /// <summary>
    /// Cached footprint rectangle; only UpdateOccupationRect rebuilds it, so it lags behind
    /// IsoPosition until that is called.
    /// </summary>
    protected RectInt m_OccupationRect;
    //--- Protected属性对象
    protected Transform m_SkinContainer;
    protected BuildSkin m_Skin;
    protected GameObject m_DisableGo;
    protected GameObject m_TipGo;
    protected GameObject m_WarningTipGo;
    protected Transform m_AffectAreaContainer;
    protected Transform m_CoolTimeContainer;
    //--- 数据
    protected BuildVo m_Vo;
    protected Map.BuildConfigLO m_Lo;
    //---是否展示影响范围
    protected bool m_IsShowAffectArea;    //解决未初始化警告
    protected bool m_IsShowAttackArea;          //解决未初始化警告
    // -- 执行工作的员工
    protected List<long> m_ActorStore = new List<long>();
    //--- 仓库
    protected Dictionary<int, ItemVoData> m_Store = new Dictionary<int, ItemVoData>();
    //---寻路长度
    protected float m_PathDistance = 0f;
    //--- 与建筑之间的关系
    protected List<long> m_RelationHomeList = new List<long>();
    /// <summary>
    /// Chosen by InitJobParser from the config; null for buildings without a job and after
    /// SetInvalid or Recover, in which case every job call below does nothing.
    /// </summary>
    protected IJobParser m_JobParser;
    /// <summary>
    /// Created in Awake and dropped by SetInvalid and Recover; Entry and Exit forward worker ids to
    /// it only while it exists.
    /// </summary>
    protected BuildWorkHandler m_WorkHandler;
    //--- 碰撞组件
    protected UnitColliderHandler m_ColliderHandler;

    protected BuildCoolTimeHandler m_CoolTimeHandler;
    /// <summary>
    /// True between a countdown start and StopCoolTime; while set, this proxy is registered with
    /// UpdateManager and Dismantle refuses to start.
    /// </summary>
    protected bool m_IsCoolTimeRunning;

    protected BuildHpParser m_HpParser;

    protected bool m_RangeEnabled;
    protected RangeHandler m_ViewRangeHandler;
    protected RangeHandler m_AttackRangeHandler;
    /// <summary>
    /// TimerHeap id of the pending attack callback; 0 means none is scheduled, which
    /// RangeTargetUpdateHandler and ClearAttackCoolTime check.
    /// </summary>
    protected uint m_AttackCoolTimeId;
    protected bool m_IsSelect;
    protected SpriteRenderer m_SelectRender;
    protected RangePainter m_AttackRangePainter;
    /// <summary>
    /// Area in tiles inside which Home buildings count as related to a producing building; set by
    /// InitWorkRelation.
    /// </summary>
    protected RectInt m_WorkRect;

    /// <summary>
    /// Full colour with half alpha, laid over the skin while a dismantle counts down.
    /// </summary>
    private static readonly Color DismantlingColor = new Color(1, 1, 1, 0.5f);
    private static readonly Vector3 RewardPopOffset = new Vector3(0, 0.5f, 0);
    private static readonly Vector3 SelectRenderOffset = new Vector3(0, 0.1f, 0);

    #region 显示对象基础
    public void Awake()
    {
		// Children are found by name; any of them may be missing, and the optional ones simply
		// stay null.
		m_SkinContainer = transform.Find("TextureContainer");
        ////--禁用渲染
        Transform disableTsf = transform.Find("DisableRender");
        if (disableTsf != null)
        {
            m_DisableGo = disableTsf.gameObject;
            // Hidden until UpdateValidState finds that the building has no road beside it.
            m_DisableGo.SetActive(false);
        }
        ////--提示容器
        Transform tipTsf = transform.Find("TipContainer");
        if (tipTsf != null)
        {
            m_TipGo = tipTsf.gameObject;
            // Shown later only by UpdateTipStateHandler, when a tip the config cares about exists.
            m_TipGo.SetActive(false);
        }
        ////--提示容器
        Transform warningTipTsf = transform.Find("TipEmpty");
        if (warningTipTsf != null)
        {
            m_WarningTipGo = warningTipTsf.gameObject;
            // Shown by UpdateWarningState for producing buildings that lack workers or have an
            // empty store.
            m_WarningTipGo.SetActive(false);
        }
        if (m_WorkHandler == null)
        {
            m_WorkHandler = new BuildWorkHandler();
            // Init receives whatever Find returns, null included when there is no WorkersContainer
            // child.
            m_WorkHandler.Init(gameObject.transform.Find("WorkersContainer"));
        }
        if (m_AffectAreaContainer == null)
        {
            m_AffectAreaContainer = transform.Find("AffectAreaContainer");
        }
        if (m_CoolTimeContainer == null)
        {
            m_CoolTimeContainer = transform.Find("CoolTimeContainer");
        }
    }

    /// <summary>
    /// Scene-placed buildings carry DefaultBuildMono. Its size is applied before the position
    /// because the IsoPosition setter uses m_Size to fix the world Z. The direction only sticks if
    /// a skin already exists, since the Direction setter ignores values without one.
    /// </summary>
    public void Start()
    {
        DefaultBuildMono defaultBuild = GetComponent<DefaultBuildMono>();
        if (defaultBuild != null)
        {
            Direction = defaultBuild.Direction;
            UpdateSize(defaultBuild.Size.x, defaultBuild.Size.y);
            IsoPosition = new Vector2Int(defaultBuild.IsoPosition.x, defaultBuild.IsoPosition.y);
        }
    }

    /// <summary>
    /// Binds a vo to this proxy and rebuilds the view. With isPreview the building only gets its
    /// skin, placement, validity and tip state, and is drawn above others with sorting order 2. The
    /// full path also loads the store, adds the collider and HP bar, and sets up range handlers.
    /// </summary>
    public void UpdateInfo(BuildVo vo, bool isPreview = false)
    {
        // Must run before m_Lo is replaced, because it unsubscribes based on the old config's
        // CareTipEvent list; AddTipEventListener later subscribes for the new config.
        RemoveTipEventListener();
        m_Vo = vo;
        // The config is fetched again only when the base id changes, so a proxy reused for the
        // same kind of building keeps its loaded config.
        if (m_Lo == null || m_Lo.id != vo.BaseId)
        {
            m_Lo = Map.BuildConfigLO.Get(vo.BaseId);
        }
        gameObject.name = m_Lo.Name + "_Id:" + vo.Id;
        // The old skin goes back to the pool before a new one is taken, since the new config's
        // type may need a different skin class.
        if (m_Skin != null)
        {
            Singleton<PoolManager>.Instance.Recover(m_Skin);
            m_Skin = null;
        }
        switch (m_Lo.Type)
        {
            // Walls use WallSkin; every other type uses the plain BuildSkin.
            case BuildType.Wall:
                m_Skin = Singleton<PoolManager>.Instance.Impl<WallSkin>();
                break;
            default:
                m_Skin = Singleton<PoolManager>.Instance.Impl<BuildSkin>();
                break;
        }
        SkinVo skinVo = new SkinVo();
        skinVo.PrefabName = m_Lo.PrefabName;
        m_Skin.Init(skinVo, PrefabSubFolderName.Builds, m_SkinContainer);
        m_Skin.Layer = 10;
        m_Skin.SortLayerName = "GameMap";
        // Set only after the skin exists, because the Direction setter drops values while m_Skin
        // is null.
        Direction = vo.Direction;
        UpdateSize(m_Lo.Width, m_Lo.Height);
        // Placed once the size and the new skin are in, so the depth and the rule tile use them.
        IsoPosition = vo.IsoPosition;
        // The IsoPosition setter does not touch the cached rectangle, so it is refreshed here
        // before UpdateValidState reads it through OccupationRect(1).
        UpdateOccupationRect();
        UpdateValidState();
        AddTipEventListener();
        // Called once by hand with null arguments so the tip marker matches TipModel before any
        // Update event arrives.
        UpdateTipStateHandler(null, null);
        if (!isPreview)
        {
            //--- 因为store的,需要添加到缓存
            InitStore();
            RefreshFinalPro();
            UpdateBattleCareInfoState();
            UpdateRangeHandlers();
        }
        else
        {
            if (m_Skin != null)
            {
                m_Skin.SortingOrder = 2;
            }
        }
    }
    #endregion

    #region 建筑工作相关

    /// <summary>
    /// Records an actor as inside the building. The id list keeps no duplicates, but the work
    /// handler is told on every call, repeated ids included.
    /// </summary>
    public void Entry(long id)
    {
        if (!m_ActorStore.Contains(id))
        {
            m_ActorStore.Add(id);
        }
        if (m_WorkHandler != null)
        {
            m_WorkHandler.AddWorker(id);
        }
    }

    /// <summary>
    /// Removing an id that is not listed leaves the list unchanged, and the work handler is still
    /// asked to remove it.
    /// </summary>
    public void Exit(long id)
    {
        if (m_ActorStore.Contains(id))
        {
            m_ActorStore.Remove(id);
        }
        if (m_WorkHandler != null)
        {
            m_WorkHandler.RemoveWorker(id);
        }
    }

    /// <summary>
    /// Exposes the live list, which Dismantle walks to reset the actors inside.
    /// </summary>
    public List<long> EntryList => m_ActorStore;
    #endregion

    #region 坐标相关

    /// <summary>
    /// The setter returns early when the new value is at distance 0 from the current one, so a new
    /// proxy at (0,0) given (0,0) is not repositioned. Otherwise it converts to world space, lets
    /// FixBuildPositionZ adjust the position using the footprint size, moves the collider handler
    /// if there is one or else the transform, refreshes the skin's rule tile and writes the
    /// position back to the vo. It does not refresh m_OccupationRect.
    /// </summary>
    public Vector2Int IsoPosition
    {
        get { return m_IsoPosition; }
        set
        {
            if (Vector2Int.Distance(m_IsoPosition, value) <= 0) return;
            m_IsoPosition = value;
            Vector3 position = IsometricUtils.GetWorldPosition(m_IsoPosition, true);
            if (m_ColliderHandler != null)
            {
                m_ColliderHandler.Position = IsometricUtils.FixBuildPositionZ(position, m_Size);
            }
            else
            {
                transform.position = IsometricUtils.FixBuildPositionZ(position, m_Size);
            }
            if (m_Skin != null)
            {
                m_Skin.UpdateRuleTile(m_IsoPosition);
            }
            if (m_Vo != null)
            {
                m_Vo.IsoPosition = m_IsoPosition;
            }
        }
    }

    /// <summary>
    /// The getter always derives from IsoPosition via MapManager, while the setter only moves the
    /// collider handler or the transform, so a value written here is not read back and IsoPosition
    /// stays the same.
    /// </summary>
    public Vector3 Position
    {
        get { return Singleton<MapManager>.Instance.GetWorldPosition(IsoPosition); }
        set
        {
            if (m_ColliderHandler != null)
            {
                m_ColliderHandler.Position = value;
            }
            else
            {
                transform.position = value;
            }
        }
    }
    /// <summary>
    /// With a collider handler both directions use the handler's Position; without one they use the
    /// transform's local position.
    /// </summary>
    public Vector3 LocalPosition
    {
        get
        {
            if (m_ColliderHandler != null) return m_ColliderHandler.Position;
            return transform.localPosition;
        }
        set
        {
            if (m_ColliderHandler != null)
            {
                m_ColliderHandler.Position = value;
            }
            else
            {
                transform.localPosition = value;
            }
        }
    }

    /// <summary>
    /// Same split as LocalPosition: rotation goes to the collider handler when present, else to the
    /// transform's Euler angles.
    /// </summary>
    public virtual Vector3 Rotation
    {
        get
        {
            if (m_ColliderHandler != null) return m_ColliderHandler.Rotation;
            return transform.eulerAngles;
        }
        set
        {
            if (m_ColliderHandler != null)
            {
                m_ColliderHandler.Rotation = value;
            }
            else
            {
                transform.eulerAngles = value;
            }
        }
    }

    /// <summary>
    /// Copies the current IsoPosition and size into the cached rectangle; call it after either
    /// changes. Example: IsoPosition (5,5) with size 2x2 gives x 5, y 5, width 2, height 2, so the
    /// footprint covers tiles 5..6 on both axes.
    /// </summary>
    public void UpdateOccupationRect()
    {
        m_OccupationRect.x = IsoPosition.x;
        m_OccupationRect.y = IsoPosition.y;
        m_OccupationRect.width = m_Size.x;
        m_OccupationRect.height = m_Size.y;
    }

    private void UpdateSize(int width, int height)
    {
        m_Size.x = width;
        m_Size.y = height;
    }
    /// <summary>
    /// Decides whether the building works and how it looks. Towers and walls return at once and
    /// leave m_IsValid, overlay colour and active state as they were. For the rest the tile under
    /// IsoPosition decides: a Race part keeps the normal colour, any other part gets the locked
    /// colour, and an Unknown or missing tile hides the object. Buildings needing no road are then
    /// valid, and the others need a road tile beside the footprint.
    /// </summary>
    public void UpdateValidState()
    {
        BuildType buildType = m_Lo.Type;
        switch (buildType)
        {
            case BuildType.LightTower:
            case BuildType.ArrowTower:
            case BuildType.GunTower:
            case BuildType.CannonTower:
            case BuildType.Wall:
                return;
        }
        // 如果 MapModel 中没有相关配置 则不显示
        MapTile tileLo = Model<MapModel, MapModelEventType>.Instance.GetTile(IsoPosition.x, IsoPosition.y);
        // A missing tile counts as Unknown.
        PartType partType = tileLo != null ? tileLo.PartType : PartType.Unknown;
        switch (partType)
        {
            case PartType.Race:
                m_Skin.OverlayColor = Color.white;
                break;
            default:
                m_Skin.OverlayColor = MapType.LockBuildColor;
                break;
        }
        // A missing tile or one whose part type is Unknown hides the building completely and
        // makes it invalid. Later checks then never run.
        if (partType == PartType.Unknown)
        {
            m_IsValid = false;
            gameObject.SetActive(false);
            return;
        }
        else
        {
            gameObject.SetActive(true);
        }
        // Buildings whose config does not require a road connection are valid as soon as the tile
        // check passes.
        if (!m_Lo.IsConnectRoad)
        {
            m_IsValid = true;
            if (m_DisableGo != null)
                m_DisableGo.SetActive(false);
            return;
        }
        bool hasRoad = false;
        // Scans the ring just outside the footprint. For the footprint (5,5,2,2),
        // OccupationRect(1) is (4,4,3,3), and the inclusive bounds run x and y from 4 to 7: 4 and
        // 7 are the neighbouring tiles, 5 and 6 the footprint itself.
        RectInt occupationRect = OccupationRect(1);
        int minX = occupationRect.x;
        int maxX = occupationRect.x + occupationRect.width;
        int minY = occupationRect.y;
        int maxY = occupationRect.y + occupationRect.height;
        for (int i = minX; i <= maxX; i++)
        {
            for (int j = minY; j <= maxY; j++)
            {
                // The four corner tiles of the ring are skipped, so only tiles sharing an edge
                // with the footprint count.
                if (i == minX && j == minY)
                {
                    continue;
                }
                if (i == minX && j == maxY)
                {
                    continue;
                }
                if (i == maxX && j == minY)
                {
                    continue;
                }
                if (i == maxX && j == maxY)
                {
                    continue;
                }
                // Tiles strictly inside the ring are the footprint itself and are not checked.
                if (!(i == minX || i == maxX || j == minY || j == maxY))
                {
                    continue;
                }
                MapTile tile = Model<MapModel, MapModelEventType>.Instance.GetTile(i, j);
                if (tile != null && tile.RuleType == TileRuleType.Road)
                {
                    hasRoad = true;
                    // The break leaves only the inner loop; the outer loop keeps scanning, but
                    // hasRoad stays true, so the result is the same.
                    break;
                }
            }
        }
        m_IsValid = hasRoad;
        if (m_DisableGo != null)
            m_DisableGo.SetActive(!m_IsValid);
    }

    /// <summary>
    /// Gives the building a physical presence. Every type except HotelHigh and HotelLow gets a unit
    /// collider, created once, tagged MapBuild, keyed by the vo id, placed at the building's world
    /// position and enabled, plus a pooled HP bar. Both are reused across repeated UpdateInfo
    /// calls, and the HP bar is initialised again each time.
    /// </summary>
    private void UpdateBattleCareInfoState()
    {
        BuildType buildType = m_Lo.Type;
        switch (buildType)
        {
            case BuildType.HotelHigh:
            case BuildType.HotelLow:
                break;
            default:
            {
                if (m_ColliderHandler == null)
                {
                    m_ColliderHandler = MapUtils.AddUnitCollider(gameObject, m_Vo.Id, TagType.MapBuild, 0.2f, 0.15f);
                }
                m_ColliderHandler.Position = this.Position;
                m_ColliderHandler.Enabled = true;
                if (m_HpParser == null)
                {
                    m_HpParser = Singleton<PoolManager>.Instance.Impl<BuildHpParser>();
                }
                m_HpParser.Init(this, HpBarType.UnFlush, this.transform, new Vector3(-0.188f, 0f, -0.011f), MapType.FriendForceHpColor);
            }
                break;
        }
    }
    #endregion

    #region 升级
    /// <summary>
    /// Reads and writes the vo directly and dispatches no event.
    /// </summary>
    public int Level
    {
        get { return m_Vo.Level; }
        set { m_Vo.Level = value; }
    }
    #endregion

    #region 策划属性，使用混淆的时候，不会隐藏策划的配置
    protected void RefreshFinalPro()
    {

    }
    #endregion

    #region 范围
    /// <summary>
    /// Subscribes to TipModel updates only when the config lists tip events to care about.
    /// RemoveTipEventListener tests the same condition, so the two stay paired only while both
    /// calls see the same m_Lo.
    /// </summary>
    private void AddTipEventListener()
    {
        if (m_Lo != null && m_Lo.CareTipEvent != null && m_Lo.CareTipEvent.Count > 0)
        {
            Model<TipModel, TipModelEventType>.Instance.AddEventListener(TipModelEventType.Update, UpdateTipStateHandler);
        }
    }

    private void RemoveTipEventListener()
    {
        if (m_Lo != null && m_Lo.CareTipEvent != null && m_Lo.CareTipEvent.Count > 0)
        {
            Model<TipModel, TipModelEventType>.Instance.RemoveEventListener(TipModelEventType.Update, UpdateTipStateHandler);
        }
    }

    /// <summary>
    /// Shows the tip marker when any tip id in the config's CareTipEvent list is present in
    /// TipModel, stopping at the first hit. With an empty or missing list hasTip stays false and
    /// the marker is hidden. SetActive is called only when the state changes.
    /// </summary>
    private void UpdateTipStateHandler(IEventListener<TipModelEventType> target, object args)
    {
        bool hasTip = false;
        if (m_Lo.CareTipEvent != null && m_Lo.CareTipEvent.Count > 0)
        {
            for (int i = 0; i < m_Lo.CareTipEvent.Count; i++)
            {
                hasTip = Model<TipModel, TipModelEventType>.Instance.HasTip(m_Lo.CareTipEvent[i]);
                if (hasTip) break;
            }
        }
        if (m_TipGo.activeSelf != hasTip)
        {
            m_TipGo.SetActive(hasTip);
        }
    }
    #endregion

    #region 范围目标处理
    /// <summary>
    /// Sets up range detection by type. Rally points get a tile-shaped view range sized by
    /// BuildModel's rally affect size, and their attack range is cleared and disabled. Arrow, gun
    /// and cannon towers get a circular attack range of radius AtkRange * 0.4 centred 0.15 up, so
    /// AtkRange 5 gives radius 2, and their view range is cleared. Other types get no handlers.
    /// </summary>
    protected void UpdateRangeHandlers()
    {
        BuildType type = m_Lo.Type;
        switch (type)
        {
            case BuildType.Rally:
                InitRangeHandler();
                m_AttackRangeHandler.Enabled = false;
                m_AttackRangeHandler.Clear(true);
                m_ViewRangeHandler.Enabled = true;
                //--- 动态计算距离基于建筑占地范围
                m_ViewRangeHandler.InitTileCollider(this, RangeType.View, Model<BuildModel, BuildModelEventType>.Instance.GetRallyAffectSize(), MapType.RangeCareTags, ForceType.Enemy);
                // Both cases route range updates into RangeTargetUpdateHandler, which starts the
                // attack cycle.
                m_ViewRangeHandler.AddEventListener(RangeEventType.Update, RangeTargetUpdateHandler);
                break;
            case BuildType.ArrowTower:
            case BuildType.GunTower:
            case BuildType.CannonTower:
                InitRangeHandler();
                m_ViewRangeHandler.Enabled = false;
                m_ViewRangeHandler.Clear(true);
                m_AttackRangeHandler.Enabled = true;
                //--- 静态可以计算在Vo中
                m_AttackRangeHandler.InitSphereCollider(
                    this, RangeType.Attack, new Vector2(0, 0.15f), m_Vo.ProVo.AtkRange * 0.4f, MapType.RangeCareTags, ForceType.Enemy);
                m_AttackRangeHandler.AddEventListener(RangeEventType.Update, RangeTargetUpdateHandler);
                break;
        }
    }
    #endregion

    #region 易于处理
    /// <summary>
    /// True for exactly the types that UpdateRangeHandlers gives range handlers.
    /// </summary>
    public bool isCareUnitRemove
    {
        get
        {
            BuildType type = m_Lo.Type;
            switch (type)
            {
                case BuildType.Rally:
                case BuildType.ArrowTower:
                case BuildType.GunTower:
                case BuildType.CannonTower:
                    return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Creates each range handler once, on its own child GameObject at this building's origin;
    /// later calls reuse the existing ones.
    /// </summary>
    protected void InitRangeHandler()
    {
        if (m_ViewRangeHandler == null)
        {
            GameObject viewGameObject = new GameObject();
            viewGameObject.name = "ViewRange";
            m_ViewRangeHandler = viewGameObject.AddComponent<RangeHandler>();
            viewGameObject.transform.SetParent(this.transform);
            viewGameObject.transform.localPosition = Vector3.zero;
        }
        if (m_AttackRangeHandler == null)
        {
            GameObject attackRangeGameObject = new GameObject();
            attackRangeGameObject.name = "AttackRange";
            m_AttackRangeHandler = attackRangeGameObject.AddComponent<RangeHandler>();
            attackRangeGameObject.transform.SetParent(this.transform);
            attackRangeGameObject.transform.localPosition = Vector3.zero;
        }
    }


    /// <summary>
    /// Clears the attack targets, then destroys only the RangeHandler component and drops the
    /// reference; the next InitRangeHandler builds a new child object for it.
    /// </summary>
    protected void ClearAttackRange()
    {
        if (m_AttackRangeHandler != null)
        {
            m_AttackRangeHandler.Clear(true);
            UnityEngine.Object.Destroy(m_AttackRangeHandler);
            m_AttackRangeHandler = null;
        }
    }
    #endregion

    #region 范围锁定目标相关处理

    /// <summary>
    /// Reacts to changes in the targets in range. If CooldownTime is positive and no timer is
    /// pending, the next attack is scheduled after CooldownTime. With no cooldown, defence
    /// buildings try to attack at once through AttackCoolTimeDoneHandler.
    /// </summary>
    protected void RangeTargetUpdateHandler(IEventListener<RangeEventType> listener, object args)
    {
        if (m_Vo.CooldownTime > 0) //--- 冷却时间
        {
            if (m_AttackCoolTimeId <= 0)
            {
                m_AttackCoolTimeId = Singleton<TimerHeap>.Instance.CallLater(m_Vo.CooldownTime, AttackCoolTimeDoneHandler);
            }
        }
        else
        {
            if (UnitType == UnitType.DefenseBuild)
            {
                AttackCoolTimeDoneHandler();
            }
        }
    }
    #endregion

    #region 效验
    /// <summary>
    /// Usable only when UpdateValidState passed and the building is neither dead nor being
    /// dismantled; Dismantle sets both of those flags.
    /// </summary>
    public bool IsValid => (m_IsValid && !m_Vo.IsDead && !m_Vo.IsDismantling);

    /// <summary>
    /// Buildings have no battle index: reads always give -1 and writes are ignored.
    /// </summary>
    public int BattleIndex { get => -1; set { } }
    #endregion

    #region 占用范围
    public RectInt OccupationRect()
    {
        return m_OccupationRect;
    }
    /// <summary>
    /// Moves x and y down by offset and adds offset once to width and height, so xMax and yMax stay
    /// where they were. With (5,5,2,2) and offset 1 the result is (4,4,3,3); callers scanning with
    /// inclusive upper bounds then reach x + width = 7, one tile past the footprint.
    /// </summary>
    public RectInt OccupationRect(int offset)
    {
        return new RectInt(m_OccupationRect.x - offset, m_OccupationRect.y - offset, m_OccupationRect.width + offset, m_OccupationRect.height + offset);
    }

    /// <summary>
    /// Tells whether a world position lies on the footprint or in the one-tile margin around it.
    /// OccupationRect(1) plus one more width and height turns (5,5,2,2) into (4,4,4,4);
    /// RectInt.Contains excludes the max edge, so x and y from 4 to 7 match.
    /// </summary>
    public bool IsPrepareEntry(Vector3 targetPosition)
    {
        Vector2Int targetIsoPosition = Singleton<MapManager>.Instance.GetIsoPosition(targetPosition);

        RectInt occupationRect = OccupationRect(1);
        occupationRect.width += 1;
        occupationRect.height += 1;
        return occupationRect.Contains(targetIsoPosition);
    }
    #endregion

    #region 朝向
    /// <summary>
    /// Stored on the skin, with the vo updated alongside. Without a skin, writes are dropped and
    /// reads return RightDown.
    /// </summary>
    public DirectionType Direction
    {
        get
        {
            if (m_Skin != null) return m_Skin.Direction;
            return DirectionType.RightDown;
        }
        set
        {
            if (m_Skin != null)
            {
                m_Skin.Direction = value;
                if (m_Vo != null)
                {
                    m_Vo.Direction = value;
                }
            }
        }
    }
    #endregion
     
    public float Scale
    {
        get;
        set;
    }


    #region 寻路
    #region 道路节点
    /// <summary>
    /// Finds a path from the start to the nearest reachable road tile beside the building. Road
    /// tiles are tried in order of straight-line distance, and each one MapManager cannot reach is
    /// removed so the next nearest is tried. Returns null when the building is invalid, has no
    /// adjacent road, or no candidate yields a path. The candidate list is built fresh on each
    /// call, so removing entries affects nothing else.
    /// </summary>
    public List<Vector3> FindPath(Vector3 startPosition, bool isSmooth = true, bool isOffset = true)
    {
        List<Vector2Int> results = GetValidRoadIsoPositionList();
        if (results == null)
        {
            return null;
        }
        List<Vector3> path = null;
        while (results.Count > 0)
        {
            int index = GetNearValidRoadIndex(results, Singleton<MapManager>.Instance.GetIsoPosition(startPosition));
            if (index < 0)
            {
                break;
            }
            Vector2Int targetIsoPosition = results[index];
            path = Singleton<MapManager>.Instance.FindPath(startPosition, targetIsoPosition, isSmooth, isOffset);
            if (path != null)
            {
                break;
            }
            results.RemoveAt(index);
        }
        return path;
    }

    /// <summary>
    /// Index of the entry with the smallest straight-line distance, with ties keeping the earlier
    /// entry. Returns -1 for an empty list or when every distance is at least 99999.
    /// </summary>
    private int GetNearValidRoadIndex(List<Vector2Int> list, Vector2Int nowIsoPosition)
    {
        int result = -1;
        float minDistance = 99999f;
        for (int i = 0, iMax = list.Count; i < iMax; i++)
        {
            float distance = Vector2Int.Distance(list[i], nowIsoPosition);
            if (distance < minDistance)
            {
                result = i;
                minDistance = distance;
            }
        }
        return result;
    }
    /// <summary>
    /// Nearest road tile beside the building to a world position, by straight-line distance, with
    /// ties going to the first tile scanned. When the building is invalid or has no road beside it,
    /// MapManager's nearest valid road to that position is used instead.
    /// </summary>
    public Vector2Int GetNearExitIsoPosition(Vector3 position)
    {
        List<Vector2Int> results = GetValidRoadIsoPositionList();
        // A non-null list always holds at least one tile, because GetValidRoadIsoPositionList
        // creates it only when adding one, so the result always comes from the list.
        if (results != null)
        {
            bool isFirstPosition = true;
            Vector2Int targetIsoPosition = Singleton<MapManager>.Instance.GetIsoPosition(position);
            Vector2Int resultIsoPosition = Vector2Int.zero;
            for (int i = 0, iMax = results.Count; i < iMax; i++)
            {
                Vector2Int roadIsoPosition = results[i];
                if (isFirstPosition)
                {
                    resultIsoPosition = roadIsoPosition;
                    isFirstPosition = false;
                }
                else
                {
                    if (Vector2Int.Distance(targetIsoPosition, roadIsoPosition) < Vector2Int.Distance(targetIsoPosition, resultIsoPosition))
                    {
                        resultIsoPosition = roadIsoPosition;
                    }
                }
            }
            return resultIsoPosition;
        }
        return Singleton<MapManager>.Instance.GetNearValidRoadIsoPosition(position, false);
    }

    /// <summary>
    /// 获取与建筑邻近的道路的等距位置集合
    /// </summary>
    /// <returns></returns>
    public List<Vector2Int> GetValidRoadIsoPositionList()
    {
        // Invalid buildings report no road, which makes FindPath return null and
        // GetNearExitIsoPosition fall back to MapManager.
        if (!m_IsValid)
        {
            return null;
        }
        // Stays null when no road tile is found, so callers test for null rather than for an empty
        // list.
        List<Vector2Int> results = null;
        // Same ring scan as UpdateValidState, covering the edge-sharing neighbours of the
        // footprint with corners excluded, but every road tile is collected instead of stopping at
        // the first.
        RectInt occupationRect = OccupationRect(1);
        int minX = occupationRect.x;
        int maxX = occupationRect.x + occupationRect.width;
        int minY = occupationRect.y;
        int maxY = occupationRect.y + occupationRect.height;
        for (int i = minX; i <= maxX; i++)
        {
            for (int j = minY; j <= maxY; j++)
            {
                if (i == minX && j == minY)
                {
                    continue;
                }
                if (i == minX && j == maxY)
                {
                    continue;
                }
                if (i == maxX && j == minY)
                {
                    continue;
                }
                if (i == maxX && j == maxY)
                {
                    continue;
                }
                if (!(i == minX || i == maxX || j == minY || j == maxY))
                {
                    continue;
                }
                MapTile tile = Model<MapModel, MapModelEventType>.Instance.GetTile(i, j);
                if (tile != null && tile.RuleType == TileRuleType.Road)
                {
                    if (results == null)
                    {
                        results = new List<Vector2Int>();
                    }
                    results.Add(new Vector2Int(i, j));
                }
            }
        }
        return results;
    }
    #endregion
    #region 建筑邻近的合法建筑点
    /// <summary>
    /// Picks the footprint tile closest to the target and returns its world position. An invalid
    /// building returns the target unchanged. OccupationRect(0) is the footprint itself, and the
    /// loops stop before x + width, so (5,5,2,2) tests the four tiles with x and y in 5..6. Ties
    /// keep the first tile scanned.
    /// </summary>
    public Vector3 GetNearEntryPosition(Vector3 targetPosition)
    {
        if (!m_IsValid)
        {
            return targetPosition;
        }
        // False until the first footprint tile is seen; that tile seeds the best result.
        bool isFirst = false;
        Vector2Int targetIsoPosition = Singleton<MapManager>.Instance.GetIsoPosition(targetPosition);
        Vector2Int resultIsoPosition = targetIsoPosition;
        RectInt occupationRect = OccupationRect(0);
        int minX = occupationRect.x;
        int maxX = occupationRect.x + occupationRect.width;
        int minY = occupationRect.y;
        int maxY = occupationRect.y + occupationRect.height;
        for (int i = minX; i < maxX; i++)
        {
            for (int j = minY; j < maxY; j++)
            {
                if (!isFirst)
                {
                    isFirst = true;
                    resultIsoPosition = new Vector2Int(i, j);
                }
                else
                {
                    Vector2Int tileIsoPosition = new Vector2Int(i, j);
                    if (Vector2Int.Distance(tileIsoPosition, targetIsoPosition) < Vector2Int.Distance(resultIsoPosition, targetIsoPosition))
                    {
                        resultIsoPosition = tileIsoPosition;
                    }
                }
            }
        }
        return Singleton<MapManager>.Instance.GetWorldPosition(resultIsoPosition);
    }
    #endregion
    #endregion

    #region 贴图颜色
    /// <summary>
    /// Passes straight through to the skin, which must exist.
    /// </summary>
    public Color OverlayColor
    {
        get { return m_Skin.OverlayColor; }
        set { m_Skin.OverlayColor = value; }
    }

    #endregion

    #region RuleTile动态刷新
    /// <summary>
    /// Redraws the skin's rule tile at the current position; the IsoPosition setter does this
    /// itself only when the position actually changes.
    /// </summary>
    public void UpdateRuleTile()
    {
        if (m_Skin != null)
        {
            m_Skin.UpdateRuleTile(m_IsoPosition);
        }
    }
    #endregion

    #region 选中状态
    /// <summary>
    /// Selecting raises the skin to sorting order 2 and borrows a select renderer from BuildModel,
    /// tinted white and parented under the affect area container 0.1 above its origin. Deselecting
    /// hands the renderer back to BuildModel and forgets it. Every write runs, even when the value
    /// does not change.
    /// </summary>
    public bool IsSelectBuild
    {
        get { return m_IsSelect; }
        set
        {
            m_IsSelect = value;
            m_Skin.SortingOrder = m_IsSelect ? 2 : 0;
            if(m_IsSelect)
            {
                if (m_SelectRender == null)
                {
                    m_SelectRender = Model<BuildModel, BuildModelEventType>.Instance.GetSelectRender();
                }
                m_SelectRender.color = Color.white;
                m_SelectRender.gameObject.SetActive(true);
                m_SelectRender.transform.SetParent(m_AffectAreaContainer);
                m_SelectRender.transform.localPosition = SelectRenderOffset;
            }
            else
            {
                Model<BuildModel, BuildModelEventType>.Instance.RecoverSelectRender(m_SelectRender);
                m_SelectRender = null;
            }
              
        }
    }

    /// <summary>
    /// Has an effect only while a select renderer is held; without one, reads return white.
    /// </summary>
    public Color SelectRenderOverlayColor
    {
        get
        {
            if (m_SelectRender != null)
            {
                return m_SelectRender.color;
            }
            return Color.white;
        }
        set
        {
            if (m_SelectRender != null)
            {
                m_SelectRender.color = value;
            }
        }
    }
    #endregion

    #region 是否展示范围
    /// <summary>
    /// Shows the influence area for Home and Rally buildings, sized from BuildModel. The renderer
    /// is filled and parented under this building only for sizes 1 to 98, and any other size,
    /// including the 0 every other type gets, hides it. Turning it off hides it and parks it under
    /// GameResMgr's cache transform. Writes equal to the current value do nothing, so the area is
    /// not refilled.
    /// </summary>
    public bool IsShowAffectArea
    {
        get
        {
            return m_IsShowAffectArea;
        }
        set
        {
            if (m_IsShowAffectArea == value)
            {
                return;
            }
            m_IsShowAffectArea = value;
            if (m_IsShowAffectArea)
            {
                int size = 0;
                BuildType buildType = m_Lo.Type;
                switch (buildType)
                {
                    case BuildType.Home:
                        size = Model<BuildModel, BuildModelEventType>.Instance.GetHomeAffectSize();
                        break;
                    case BuildType.Rally:
                        size = Model<BuildModel, BuildModelEventType>.Instance.GetRallyAffectSize();
                        break;
                }
                if (size > 0 && size < 99)
                {
                    BuildAreaRender drawer = Model<BuildModel, BuildModelEventType>.Instance.BuildAreaRender;
                    drawer.Fill(size);
                    drawer.gameObject.SetActive(true);
                    drawer.transform.SetParent(m_AffectAreaContainer);
                    drawer.transform.localPosition = Vector3.zero;
                }
                else
                {
                    Model<BuildModel, BuildModelEventType>.Instance.BuildAreaRender.gameObject.SetActive(false);
                }
            }
            else
            {
                BuildAreaRender drawer = Model<BuildModel, BuildModelEventType>.Instance.BuildAreaRender;
                drawer.gameObject.SetActive(false);
                drawer.transform.SetParent(Singleton<GameResMgr>.Instance.CacheTransform);
            }
        }
    }
    #endregion

    #region 是否展示攻击范围
    /// <summary>
    /// Draws the attack circle for arrow, gun and cannon towers with the same radius, AtkRange *
    /// 0.4, and the same 0.15 upward offset as the attack collider. For other types the flag turns
    /// on but nothing is drawn. Turning it off hides the painter and parks it under the cache
    /// transform; equal writes are ignored.
    /// </summary>
    public bool IsShowAttackArea
    {
        get
        {
            return m_IsShowAttackArea;
        }
        set
        {
            if (m_IsShowAttackArea == value)
            {
                return;
            }
            m_IsShowAttackArea = value;
            if (m_IsShowAttackArea)
            {
                BuildType buildType = m_Lo.Type;
                switch (buildType)
                {
                    case BuildType.ArrowTower:
                    case BuildType.GunTower:
                    case BuildType.CannonTower:
                        RangePainter drawer = Model<BuildModel, BuildModelEventType>.Instance.RangePainter;
                        drawer.DrawCircle(m_Vo.ProVo.AtkRange * 0.4f, new Vector2(0, 0.15f), 0.05f);
                        drawer.gameObject.SetActive(true);
                        drawer.transform.SetParent(m_AffectAreaContainer);
                        drawer.transform.localPosition = Vector3.zero;
                        break;
                }
            }
            else
            {
                RangePainter drawer = Model<BuildModel, BuildModelEventType>.Instance.RangePainter;
                drawer.gameObject.SetActive(false);
                drawer.transform.SetParent(Singleton<GameResMgr>.Instance.CacheTransform);
            }
        }
    }
    #endregion

    #region 属性
    public BuildVo Vo => m_Vo;

    public BaseVo BaseUnitVo
    {
        get
        {
            return m_Vo;
        }
    }
    public Map.BuildConfigLO Lo
    {
        get
        {
            return m_Lo;
        }
    }
    /// <summary>
    /// Name and id joined as text, so the name Tower with id 12 gives Tower12.
    /// </summary>
    public string KeyCode => Name + Id;

    public long Id => m_Vo.Id;

    /// <summary>
    /// Set by callers before sorting; CompareTo orders by it.
    /// </summary>
    public float PathDistance
    {
        get { return m_PathDistance; }
        set { m_PathDistance = value;}
    }
    #endregion

    #region 库存管理


    //--- 仓库初始化

    public void InitStore()
    {
        // Rebuilds the runtime store from the vo's store. Entries with an amount of 0 or less are
        // skipped; each kept entry is tagged with this building's id and registered with
        // ItemModel's item cache. The warning marker is refreshed afterwards, even when the vo
        // store is empty or missing.
        m_Store.Clear();
        if (m_Vo.Store != null && m_Vo.Store.Count > 0)
        {
            using (var iter = m_Vo.Store.GetEnumerator())
            {
                while (iter.MoveNext())
                {
                    if (iter.Current.Value.Amount > 0)
                    {
                        ItemVoData item = new ItemVoData();
                        item.Vo = iter.Current.Value;
                        item.Vo.FromBuild = this.Id;
                        m_Store.Add(iter.Current.Key, item);
                        //自动添加到物品管理,物品管理,如果本身没有的话,//--- 添加物品到缓存管理
                        Model<ItemModel, BaseModelEvent>.Instance.AddItemCache(item, this);
                    }
                }
            }
        }
        UpdateWarningState();
    }
    //--- 仓库
    public Dictionary<int, ItemVoData> Store => m_Store;
    /// <summary>
    /// Only a producing building with a production task has a capacity, the task's configured
    /// Capacity; everything else reports 0.
    /// </summary>
    public int StoreCapacityMax
    {
        get
        {
            return this.GetCapacity();
        }
    }
    //--- 当前存储量
    public int StoreCapacity
    {
        // Same conditions as StoreCapacityMax: the amount held of the item the current production
        // task makes, otherwise 0.
        get
        {
            if (m_JobParser != null && m_JobParser.GetJobType() == JobType.Produce && m_Vo.JobTask > 0)
            {
                Actor.ProduceConfigLO produce = Actor.ProduceConfigLO.Get(m_Vo.JobTask);
                if (produce != null)
                {
                    return this.GetItemAmount(produce.ProduceItem);
                }
            }
            return 0;
        }
    }
    /// <summary>
    /// 获取任意符合条件的物资 minLevel,maxLevel 等级上下限
    /// </summary>
    /// <param name="minLevel"></param>
    /// <param name="maxLevel"></param>
    /// <returns></returns>
    public ItemVoData GetAnyItem(int minLevel = 0, int maxLevel = 99)
    {
        // Keeps items whose config level lies in minLevel..maxLevel inclusive, shuffles them with
        // RandomUtils.RandomSort and returns the first, so repeated calls can give different
        // items. Returns null for an empty store or when nothing matches.
        if (m_Store.Count > 0)
        {
            List<ItemVoData> results = new List<ItemVoData>();
            using (var iter = m_Store.GetEnumerator())
            {
                while (iter.MoveNext())
                {
                    if (iter.Current.Value.Lo.Level >= minLevel)
                    {
                        if (iter.Current.Value.Lo.Level <= maxLevel)
                        {
                            results.Add(iter.Current.Value);
                        }
                    }
                }
            }
            if (results.Count > 0)
            {
                //--- 随机排序
                results.Sort(RandomUtils.RandomSort);
                return results[0];
            }
        }
        return null;
    }
    /// <summary>
    /// 仓库组件
    /// </summary>
    /// <param name="item"></param>
    public void AddItemToStore(ItemVoData item)
    {
        // Null items and amounts of 0 or less are ignored, with no event.
        if (item == null || item.Vo.Amount <= 0)
        {
            return;
        }
        // For an id already held only the amount is added, and the passed item object is neither
        // stored nor registered. A new id stores the passed item, tags it with this building,
        // mirrors the key set into the vo and registers the item with ItemModel.
        if (m_Store.ContainsKey(item.Id))
        {
            m_Store[item.Id].Vo.Amount += item.Vo.Amount;
        }
        else
        {
            item.Vo.FromBuild = this.Id;
            m_Store.Add(item.Id, item);
            UpdateStoreCache();
            //--- 添加物品到缓存管理
            Model<ItemModel, BaseModelEvent>.Instance.AddItemCache(item, this);
        }
        // Capacity listeners are told at two levels: this building's own event, then a BuildModel
        // event carrying the building id, before the job parser re-evaluates.
        DispatchEvent(BuildUpdateType.CapacityUpdate);
        Model<BuildModel, BuildModelEventType>.Instance.DispatchEvent(BuildModelEventType.CapacityUpdate, this.Vo.Id);
        if (m_JobParser != null)
        {
            m_JobParser.UpdateJobState();
        }
    }

    public void PopReward(RewardPopArgs popArgs)
    {
        // The reward pop plays 0.5 above the building's world position.
        Singleton<RewardPopManager>.Instance.PlayPop(popArgs, Position + RewardPopOffset);
    }
    /// <summary>
    /// 仓库组件
    /// </summary>
    /// <param name="amount"></param>
    public void RemoveItemFromStore(int id, int amount)
    {
        // Unknown ids change nothing and raise no event. The amount may drop below zero; any entry
        // left at 0 or less is removed, the vo store is rebuilt and ItemModel forgets the item.
        // Only this building's own CapacityUpdate is raised here, not the BuildModel event that
        // AddItemToStore sends.
        if (m_Store.ContainsKey(id))
        {
            ItemVoData item = m_Store[id];
            item.Vo.Amount -= amount;
            if (item.Vo.Amount <= 0)
            {
                m_Store.Remove(id);
                UpdateStoreCache();
                //--- 添加物品到缓存管理
                Model<ItemModel, BaseModelEvent>.Instance.RemoveItemCache(item, this);
            }
            DispatchEvent(BuildUpdateType.CapacityUpdate);
            if (m_JobParser != null)
            {
                m_JobParser.UpdateJobState();
            }
        }
    }
    /// <summary>
    /// 仓库是否有物品
    /// </summary>
    /// <param name="amount"></param>
    public bool HasItem(int id, int amount)
    {
        // True only when the stored amount reaches the requested amount; asking for 0 or less of a
        // held id is true, and any amount of an absent id is false.
        if (m_Store.ContainsKey(id))
        {
            if (m_Store[id].Vo.Amount >= amount)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 获取物品
    /// </summary>
    /// <returns></returns>
    public ItemVoData GetItem(int id)
    {
        if (m_Store.ContainsKey(id))
        {
            return m_Store[id];
        }
        return null;
    }
    /// <summary>
    /// 获取物品数量
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public int GetItemAmount(int id)
    {
        // 0 for absent ids; held ids normally have a positive amount, since entries at zero are
        // removed.
        if (m_Store.ContainsKey(id))
        {
            return m_Store[id].Vo.Amount;
        }
        return 0;
    }

    /// <summary>
    /// 获取物品容量
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public int GetCapacity(int id = 0)
    {
        if (m_JobParser != null && m_JobParser.GetJobType() == JobType.Produce && m_Vo.JobTask > 0)
        {
            Actor.ProduceConfigLO produce = Actor.ProduceConfigLO.Get(m_Vo.JobTask);
            if (produce != null)
            {
                return produce.Capacity;
            }
        }
        return 0;
    }
    #endregion

    #region store变化时更新vo
    /// <summary>
    /// Mirrors the runtime store into the vo: creates the vo dictionary if missing, clears it,
    /// copies every key with its item's vo, then refreshes the warning marker. Callers run it when
    /// the key set changes.
    /// </summary>
    protected virtual void UpdateStoreCache()
    {
        if (m_Store != null)
        {
            if (m_Vo.Store == null)
            {
                m_Vo.Store = new Dictionary<int, ItemVo>();
            }
            m_Vo.Store.Clear();
            using (var iter = m_Store.GetEnumerator())
            {
                while (iter.MoveNext())
                {
                    m_Vo.Store.Add(iter.Current.Key, iter.Current.Value.Vo);
                }
            }
            //--- 正常的数量  有工作就绪，仓库没有商品时候 显示仓库无商品的提示
            UpdateWarningState();
        }
    }
    #endregion

    #region 生产性建筑集散地分配
    /// <summary>
    /// For producing buildings, collects nearby Home buildings as worker sources. Example:
    /// IsoPosition (10,8) with home affect size 3 gives posX 7, posY 5 and a 7x7 rect covering x
    /// 7..13 and y 5..11. Near the origin the low side is clamped at 0 while the size stays 7, so
    /// (1,1) covers 0..6 on both axes. Afterwards it listens for homes being added, removed or
    /// reassigned.
    /// </summary>
    public void InitWorkRelation(List<BuildProxy> homes)
    {
        if (!IsProduceBuild())
        {
            return;
        }
        m_RelationHomeList.Clear();
        int affectSize = Model<BuildModel, BuildModelEventType>.Instance.GetHomeAffectSize();
        int posX = Mathf.Max(0, IsoPosition.x - affectSize);
        int posY = Mathf.Max(0, IsoPosition.y - affectSize);
        int areaX = affectSize * 2;
        int areaY = affectSize * 2;
        m_WorkRect = VectorUtils.UpdateRect(m_WorkRect, posX, posY, areaX + 1, areaY + 1);
        // A null homes list is treated as empty.
        for (int i = 0, iMax = homes != null ? homes.Count : 0; i < iMax; i++)
        {
            BuildProxy home = homes[i];
            if (m_WorkRect.Contains(home.IsoPosition))
            {
                if (!m_RelationHomeList.Contains(home.Id))
                {
                    m_RelationHomeList.Add(home.Id);
                }
            }
        }
        // These subscriptions are removed only by ClearWorkRelation, which Recover calls.
        Model<BuildModel, BuildModelEventType>.Instance.AddEventListener(BuildModelEventType.AddBuild, AddBuildEventHandler);
        Model<BuildModel, BuildModelEventType>.Instance.AddEventListener(BuildModelEventType.RemoveBuild, RemoveBuildEventHandler);
        Model<BuildModel, BuildModelEventType>.Instance.AddEventListener(BuildModelEventType.AssignHome, AssignUpdateHandler);
        UpdateWarningState();
    }

    /// <summary>
    /// The event args carry the building id as a long; only Home buildings that BuildModel still
    /// returns are handled.
    /// </summary>
    private void AddBuildEventHandler(IEventListener<BuildModelEventType> target, object args)
    {
        long id = (long)args;
        BuildProxy build = Model<BuildModel, BuildModelEventType>.Instance.GetBuild(id);
        if (build != null && build.Lo.Type == BuildType.Home)
        {
            AddWorkRelation(build);
        }
    }

    private void RemoveBuildEventHandler(IEventListener<BuildModelEventType> target, object args)
    {
        long id = (long)args;
        BuildProxy build = Model<BuildModel, BuildModelEventType>.Instance.GetBuild(id);
        if (build != null && build.Lo.Type == BuildType.Home)
        {
            RemoveWorkRelation(build);
        }
    }

    private void AssignUpdateHandler(IEventListener<BuildModelEventType> target, object args)
    {
        long id = (long)args;
        BuildProxy build = Model<BuildModel, BuildModelEventType>.Instance.GetBuild(id);
        if (build != null && build.Lo.Type == BuildType.Home)
        {
            WorkerHomeUpdate(build);
        }
    }
    //--- 增加员工基地,用于建筑的产品(造纸厂)
    public void AddWorkRelation(BuildProxy home)
    {
        // Non-producing buildings keep no relations; a home outside m_WorkRect or already listed
        // changes nothing, so the warning is refreshed only on a real addition.
        if (!IsProduceBuild())
        {
            return;
        }
        if (m_WorkRect.Contains(home.IsoPosition))
        {
            if (!m_RelationHomeList.Contains(home.Id))
            {
                m_RelationHomeList.Add(home.Id);
                UpdateWarningState();
            }
        }
    }
    //--- 脱离员工基地, 用于建筑的材料来由(木头厂,造纸厂)
    public void RemoveWorkRelation(BuildProxy home)
    {
        // Removal tests the rect too, so a home is dropped only while its position is inside the
        // area.
        if (m_WorkRect.Contains(home.IsoPosition))
        {
            if (m_RelationHomeList.Contains(home.Id))
            {
                m_RelationHomeList.Remove(home.Id);
                UpdateWarningState();
            }
        }
    }
    //--- 与建筑连接的员工基地, 在基地升级、摧毁、重新分配 员工
    public void WorkerHomeUpdate(BuildProxy home)
    {
        // Only homes already related to this building cause a refresh.
        if (m_RelationHomeList.Contains(home.Id))
        {
            UpdateWarningState();
        }
    }

    /// <summary>
    /// Empties the relation list and unsubscribes the three BuildModel handlers that
    /// InitWorkRelation added.
    /// </summary>
    protected void ClearWorkRelation()
    {
        m_RelationHomeList.Clear();
        Model<BuildModel, BuildModelEventType>.Instance.RemoveEventListener(BuildModelEventType.AddBuild, AddBuildEventHandler);
        Model<BuildModel, BuildModelEventType>.Instance.RemoveEventListener(BuildModelEventType.RemoveBuild, RemoveBuildEventHandler);
        Model<BuildModel, BuildModelEventType>.Instance.RemoveEventListener(BuildModelEventType.AssignHome, AssignUpdateHandler);
    }

    /// <summary>
    /// 是否关联集散地
    /// </summary>
    /// <returns></returns>
    public bool HasValidWorker()
    {
        // A worker bound to this building itself is enough.
        if (BindWorker > 0)
        {
            return true;
        }
        if (m_RelationHomeList.Count <= 0)
        {
            return false;
        }

        //--- 检测时候有关联集散地处理工作
        for (int i = m_RelationHomeList.Count - 1; i >= 0; i--)
        {
            // Walking backwards lets RemoveAt drop ids that BuildModel no longer knows without
            // skipping the next entry; the relation list is pruned as a side effect.
            BuildProxy build = Model<BuildModel, BuildModelEventType>.Instance.GetBuild(m_RelationHomeList[i]);
            if (build == null)
            {
                m_RelationHomeList.RemoveAt(i);
                continue;
            }
            //--- 任意一个集散地有员工,则告诉资源刷新状态
            if (build.BindWorker > 0)
            {
                return true;
            }
        }
        return false;
    }

    //--- 状态更新
    public void UpdateWarningState()
    {
        // A producing building without any usable worker always shows the warning; otherwise the
        // warning follows IsStoreEmpty, so non-producing buildings keep it hidden.
        if (IsProduceBuild() && !HasValidWorker())
        {
            m_WarningTipGo.SetActive(true);
            return;
        }
        //--- 如果是生产性的建筑设定状态为库存的情况
        m_WarningTipGo.SetActive(IsStoreEmpty());
    }
    /// <summary>
    /// Research buildings never count as empty even when they produce; other producing buildings
    /// count as empty when no entries are stored.
    /// </summary>
    protected bool IsStoreEmpty()
    {
        return IsProduceBuild() && m_Lo.Type != BuildType.Research && (m_Store == null || m_Store.Count <= 0);
    }
    #endregion

    #region 关联行为解析器
    /// <summary>
    /// A building counts as producing when its config lists at least one product.
    /// </summary>
    public bool IsProduceBuild()
    {
        return m_Lo != null && m_Lo.Produces != null && m_Lo.Produces.Count > 0;
    }
    /// <summary>
    /// Needs m_Lo and m_Vo from UpdateInfo. Caves and decorations get a pooled cooldown display
    /// once. A building saved mid-dismantle is torn down, its countdown resumed from the vo's
    /// stored end time, and tinted. Otherwise a parser is chosen: any product list means Produce,
    /// else Hotel gives Visitor and Cave gives Cave, and other types get none. A chosen parser is
    /// then initialised with this building.
    /// </summary>
    public virtual void InitJobParser()
    {
        if (m_CoolTimeHandler == null)
        {
            if (m_Lo.Type == BuildType.Cave || m_Lo.Type == BuildType.Decorate)
            {
                m_CoolTimeHandler = Singleton<PoolManager>.Instance.Impl<BuildCoolTimeHandler>();
                m_CoolTimeContainer.gameObject.SetActive(true);
                m_CoolTimeHandler.Init(this, m_CoolTimeContainer);
            }
        }
        if (m_Vo.IsDismantling)
        {
            // SetInvalid runs first and returns any existing parser to the pool, so the Init call
            // below is skipped for a dismantling building.
            SetInvalid();
            StartCoolTime();
            OverlayColor = DismantlingColor;
        }
        else
        {
            if (m_Lo.Produces != null && m_Lo.Produces.Count > 0)
            {
                m_JobParser = Model<JobModel, BaseModelEvent>.Instance.GetParser(JobType.Produce);
            }
            else
            {
                switch (m_Lo.Type)
                {
                    case BuildType.Hotel:
                        m_JobParser = Model<JobModel, BaseModelEvent>.Instance.GetParser(JobType.Visitor);
                        break;
                    case BuildType.Cave:
                        m_JobParser = Model<JobModel, BaseModelEvent>.Instance.GetParser(JobType.Cave);
                        break;
                }
            }
        }
        if (m_JobParser != null)
        {
            m_JobParser.Init(this);
        }
    }

    /// <summary>
    /// This and the job methods below forward to the parser and do nothing, or return false or
    /// JobType.Null, when no parser is attached.
    /// </summary>
    public void TakeJob(long actorId)
    {
        if (m_JobParser != null)
        {
            m_JobParser.TakeJob(actorId);
        }
    }

    public void AbandonJob(long actorId)
    {
        if (m_JobParser != null)
        {
            m_JobParser.AbandonJob(actorId);
        }
    }

    public bool HasAnyValidJob(long actorId)
    {
        if (m_JobParser != null)
        {
            return m_JobParser.HasAnyValidJob(actorId);
        }
        return false;
    }
    public JobType JobType
    {
        get
        {
            if (m_JobParser != null)
            {
                return m_JobParser.GetJobType();
            }
            return JobType.Null;
        }
    }
    public void ExecuteJobTask(long actorId)
    {
        if (m_JobParser != null)
        {
            m_JobParser.ExecuteJobTask(actorId);
        }
    }

    public void UpdateJobState()
    {
        if (m_JobParser != null)
        {
            m_JobParser.UpdateJobState();
        }
    }

    public void SetJobTask(int id)
    {
        if (m_JobParser != null)
        {
            m_JobParser.SetJobTask(id);
        }
    }
    /// <summary>
    /// 清除任务状态
    /// </summary>
    public void ClearJobTask()
    {
        if (m_JobParser != null)
        {
            m_JobParser.ClearJobTask();
        }
    }

    /// <summary>
    /// 移除工作类型
    /// </summary>
    public void RemoveJobParser()
    {
        // Returns the parser to the pool; after this every job call is a no-op until InitJobParser
        // runs again.
        if (m_JobParser != null)
        {
            Singleton<PoolManager>.Instance.Recover(m_JobParser);
            m_JobParser = null;
        }
    }

    /// <summary>
    /// The primary worker is the first entry of the vo's BindWorkers, or 0 when there is none. A
    /// positive value replaces that first entry or is added to an empty list; 0 or a negative value
    /// clears the whole list, not just the first entry. Every write raises BindWorkerUpdate and
    /// refreshes the warning.
    /// </summary>
    public long BindWorker
    {
        get
        {
            if (m_Vo.BindWorkers.Count > 0)
            {
                return m_Vo.BindWorkers[0];
            }
            return 0;
        }
        set
        {
            if (value > 0)
            {
                if (m_Vo.BindWorkers.Count > 0)
                {
                    m_Vo.BindWorkers[0] = value;
                }
                else
                {
                    m_Vo.BindWorkers.Add(value);
                }
            }
            else
            {
                m_Vo.BindWorkers.Clear();
            }
            DispatchEvent(BuildUpdateType.BindWorkerUpdate);
            UpdateWarningState();
        }
    }

    /// <summary>
    /// Adds only new ids; a repeated id raises no event.
    /// </summary>
    public void AddBindWorker(long id)
    {
        if (!m_Vo.BindWorkers.Contains(id))
        {
            m_Vo.BindWorkers.Add(id);
            DispatchEvent(BuildUpdateType.BindWorkerUpdate);
            UpdateWarningState();
        }
    }
    /// <summary>
    /// An id that is not bound raises no event.
    /// </summary>
    public void RemoveBindWorker(long id)
    {
        if (m_Vo.BindWorkers.Contains(id))
        {
            m_Vo.BindWorkers.Remove(id);
            DispatchEvent(BuildUpdateType.BindWorkerUpdate);
            UpdateWarningState();
        }
    }

    public void UpdateAi()
    {

    }

    /// <summary>
    /// The vo's live list.
    /// </summary>
    public List<long> BindWorkers => m_Vo.BindWorkers;

    /// <summary>
    /// Writes always raise ExportUpdate, even when the value does not change.
    /// </summary>
    public bool IsExport
    {
        get => Vo.IsExport;
        set
        {
            m_Vo.IsExport = value;
            DispatchEvent(BuildUpdateType.ExportUpdate);
        }
    }

    /// <summary>
    /// Orders units by PathDistance ascending, so a sorted list starts with the nearest.
    /// </summary>
    public int CompareTo(IUnit other)
    {
        if (PathDistance > other.PathDistance)
        {
            return 1;
        }
        if (PathDistance < other.PathDistance)
        {
            return -1;
        }
        return 0;
    }
    #endregion

    #region 对象
    /// <summary>
    /// Read from the config; writes are ignored.
    /// </summary>
    public string Name
    {
        get
        {
            return m_Lo.Name;
        }
        set
        {
        }
    }

    public GameObject DisplayObject => this.gameObject;

    //--- build 动画

    public void PlayAction(ActionType action)
    {

    }

    public void PlayAction(ActionType action, Action<object[]> triggerHandler, params object[] args)
    {

    }

    public void PlayDeadThenRecover()
    {

    }
    #endregion
    #region 中断碰撞检测处理
    /// <summary>
    /// Reports false without a collider handler, and writes are dropped then.
    /// </summary>
    public virtual bool ColliderHandlerEnabled
    {
        get
        {
            return m_ColliderHandler != null && m_ColliderHandler.Enabled;
        }
        set
        {
            if (m_ColliderHandler != null)
            {
                m_ColliderHandler.Enabled = value;
            }
        }
    }
    #endregion
    #region 血量
    public HpParserRect HpParser
    {
        get
        {
            return m_HpParser;
        }
    }
    #endregion


    #region 范围处理
    public RangeHandler ViewRangeHandler => m_ViewRangeHandler;
    public RangeHandler AttackRangeHandler => m_AttackRangeHandler;

    public RangeHandler GetRangeHandler(RangeType type)
    {
        switch (type)
        {
            case RangeType.Attack:
                return m_AttackRangeHandler;
            case RangeType.View:
                return m_ViewRangeHandler;
        }
        return null;
    }


    /// <summary>
    /// The setter writes the attack range handler directly, so one must exist; only tower types get
    /// it from UpdateRangeHandlers.
    /// </summary>
    public bool RangeEnabled
    {
        set
        {
            m_RangeEnabled = value;
            m_AttackRangeHandler.Enabled = m_RangeEnabled;
        }
        get
        {
            return m_RangeEnabled;
        }
    }

    /// <summary>
    /// Buildings are always on the friendly side.
    /// </summary>
    public virtual ForceType ForceType => ForceType.Friend;

    /// <summary>
    /// Recruit is the centre building; towers and decorations are defence buildings, which lets
    /// RangeTargetUpdateHandler fire at once when off cooldown; everything else is a common
    /// building.
    /// </summary>
    public virtual UnitType UnitType
    {
        get
        {
            BuildType buildType = m_Lo.Type;
            switch (buildType)
            {
                case BuildType.Recruit:
                    return UnitType.CenterBuild;
                case BuildType.ArrowTower:
                case BuildType.GunTower:
                case BuildType.CannonTower:
                case BuildType.Decorate:
                    return UnitType.DefenseBuild; 
            }
            return UnitType.CommonBuild;
        }
    }
    #endregion
    #region 攻击相关
    public virtual float AttackCooldown { set; get; }

    /// <summary>
    /// Fires one shot and schedules the next. A positive CooldownTime blocks the shot; otherwise
    /// CooldownTime becomes AtkSpeed and a bullet matching the tower type is taken from
    /// BattleManager. Arrow and gun bullets use a fire offset of 0.2 up, the cannon none. A
    /// positive SputterRange sets the bezier flag and is passed on to the bullet. For any type the
    /// timer is then set, after which AttackCoolTimeDoneHandler looks for the next target.
    /// </summary>
    public virtual void DoAttack(IUnit target)
    {
        if (m_Vo.CooldownTime > 0) //--- 冷却时间
        {
            return;
        }
        m_Vo.CooldownTime = ProVo.AtkSpeed;
        BulletMono bullet = null;
        Vector3 firePos = Vector3.zero;
        BuildType buildType = m_Lo.Type;
        switch (buildType)
        {
            case BuildType.ArrowTower:
                bullet = Singleton<BattleManager>.Instance.GetBulletMono(BulletType.Arrow);
                firePos = new Vector3(0, 0.2f);
                break;
            case BuildType.GunTower:
                bullet = Singleton<BattleManager>.Instance.GetBulletMono(BulletType.Gun);
                firePos = new Vector3(0, 0.2f);
                break;
            case BuildType.CannonTower:
                bullet = Singleton<BattleManager>.Instance.GetBulletMono(BulletType.Bomb);
                break;
        }
        if (bullet != null)
        {
            bool isUseBezier = ProVo.SputterRange > 0;
            bullet.transform.SetParent(Model<MapModel, MapModelEventType>.Instance.EffectTransform);
            // The bullet starts 0.5 above the building's world position and is parented under the
            // map's effect transform.
            bullet.transform.position = this.Position + new Vector3(0, 0.5f, 0);
            bullet.Fire(this, target, firePos, isUseBezier, ProVo.SputterRange, SkillEffectType.Damage);
            bullet.gameObject.SetActive(true);
        }
        //---循环攻击,攻击速度除以攻击频率
        ClearAttackCoolTime();
        // Any pending timer was removed just before, so at most one attack timer is held at a
        // time.
        m_AttackCoolTimeId = Singleton<TimerHeap>.Instance.CallLater(m_Vo.CooldownTime, AttackCoolTimeDoneHandler);
    }

    /// <summary>
    /// Ends the cooldown and attacks the nearest enemy still in the attack range, which starts the
    /// timer again; with nobody in range the loop stops until a range update reaches
    /// RangeTargetUpdateHandler.
    /// </summary>
    private void AttackCoolTimeDoneHandler()
    {
        m_AttackCoolTimeId = 0;
        m_Vo.CooldownTime = 0;
        IUnit enemy = m_AttackRangeHandler.GetNearestEnemy(UnitType.All);
        if (enemy != null)
        {
            DoAttack(enemy);
        }
    }

    /// <summary>
    /// Cancels a pending attack timer and resets the id to 0.
    /// </summary>
    private void ClearAttackCoolTime()
    {
        if (m_AttackCoolTimeId > 0)
        {
            Singleton<TimerHeap>.Instance.RemoveTimer(m_AttackCoolTimeId);
            m_AttackCoolTimeId = 0;
        }
    }
    #endregion

    #region 冷却时间
    /// <summary>
    /// EndTime reads CooldownTime, the same vo field attacks use as their delay, here holding an
    /// absolute timestamp on TimerHeap's clock.
    /// </summary>
    public float EndTime => m_Vo.CooldownTime;
    public float StartTime => m_Vo.StartTime;

    /// <summary>
    /// Stores a start and end time, then either starts the countdown, registering this proxy for
    /// OnLateUpdate and raising CoolTimeStart, or, when the end is not after the current timestamp,
    /// stops it and raises CoolTimeComplete at once. Unlike StartCoolTime it runs even while a
    /// countdown is already on.
    /// </summary>
    public void SetCoolTime(float startTime, float endTime)
    {
        m_Vo.StartTime = startTime;
        m_Vo.CooldownTime = endTime;
        if (EndTime > Singleton<TimerHeap>.Instance.Timestamp)
        {
            m_IsCoolTimeRunning = true;
            Singleton<UpdateManager>.Instance.AddHandler(this);
            DispatchEvent(BuildUpdateType.CoolTimeStart);
        }
        else
        {
            StopCoolTime();
            DispatchEvent(BuildUpdateType.CoolTimeComplete);
        }
    }

    public bool IsCoolTimeRunning => m_IsCoolTimeRunning;

    /// <summary>
    /// Polled on each late update while a countdown runs. Once the timestamp reaches EndTime the
    /// countdown stops; a dismantling building shows the completion message and is removed from
    /// BuildModel, and any other building raises CoolTimeComplete. Example: a dismantle started at
    /// 100 with DismantleTime 30 ends on the first update at or after 130.
    /// </summary>
    public void OnLateUpdate(float deltaTime)
    {
        float currentTimestamp = Singleton<TimerHeap>.Instance.Timestamp;
        if (EndTime <= currentTimestamp)
        {
            StopCoolTime();
            if (m_Vo.IsDismantling)
            {
                // The %name% placeholder in the localised text is replaced with the configured
                // building name.
                string message = LaMgr.GetLa("BuildModel_Pop_DismantleComplete");
                message = message.Replace("%name%", m_Lo.Name);
                Singleton<PopMgr>.Instance.Show(message);
                Model<BuildModel, BuildModelEventType>.Instance.RemoveBuild(Id);
            }
            else
            {
                DispatchEvent(BuildUpdateType.CoolTimeComplete);
            }
        }
    }

    /// <summary>
    /// Resumes a countdown from the stored times; ignored while one is already running.
    /// </summary>
    public void StartCoolTime()
    {
        if (m_IsCoolTimeRunning)
        {
            return;
        }
        if (EndTime > Singleton<TimerHeap>.Instance.Timestamp)
        {
            m_IsCoolTimeRunning = true;
            Singleton<UpdateManager>.Instance.AddHandler(this);
            DispatchEvent(BuildUpdateType.CoolTimeStart);
        }
        else
        {
            StopCoolTime();
            DispatchEvent(BuildUpdateType.CoolTimeComplete);
        }
    }
    /// <summary>
    /// Clears the running flag and unregisters from UpdateManager; it raises no event itself.
    /// </summary>
    public void StopCoolTime()
    {
        m_IsCoolTimeRunning = false;
        Singleton<UpdateManager>.Instance.RemoveHandler(this);
    }
    #endregion
   
    #region 战斗相关
    /// <summary>
    /// Adds value to HP and clamps it to 0..HpMax: HP 30 of 100 with -50 gives 0, with +90 gives
    /// 100. HpRate and the death check run only when HP actually changed. Returns true whenever HP
    /// ends at 0 or below, including for a building that was already at 0.
    /// </summary>
    public virtual bool FixHp(int value)
    {
        var hp = m_Vo.ProVo.Hp;
        var hpMax = m_Vo.ProVo.HpMax;
        hp += value;
        hp = Mathf.Max(0, hp);
        hp = Mathf.Min(hp, hpMax);
        if (m_Vo.ProVo.Hp != hp)
        {
            m_Vo.ProVo.Hp = hp;
            DispatchEvent(BuildUpdateType.HpRate);
            UpdateDeadState();
        }
        return m_Vo.ProVo.Hp <= 0;
    }

    /// <summary>
    /// At zero HP the building is removed from BuildModel with a destruction message; losing the
    /// Recruit building also ends the game before that.
    /// </summary>
    protected virtual void UpdateDeadState()
    {
        if (m_Vo.ProVo.Hp <= 0)
        {
            if (m_Lo.Type == BuildType.Recruit)
            {
                Singleton<GameLogicManager>.Instance.GameOver();
            }
            string message = LaMgr.GetLa("BuildModel_Pop_BuildDestroy");
            message = message.Replace("%name%", m_Lo.Name);
            Singleton<PopMgr>.Instance.Show(message);
            Model<BuildModel, BuildModelEventType>.Instance.RemoveBuild(Id);
        }
    }

    public UnitProVo BaseProVo => m_Vo.ProVo;

    public UnitProVo ProVo => m_Vo.ProVo;
    #endregion

    #region 战斗关联
    public virtual void AddBattleRelation(long id)
    {

    }
    public void RemoveBattleRelation(long id)
    {

    }
    

    /// <summary>
    /// Starts tearing the building down; nothing happens if it is already dismantling or a
    /// countdown is running. The job task is cleared before SetInvalid, since SetInvalid returns
    /// the parser to the pool. Actors inside, except in caves, get their idea state reset. With no
    /// dismantle time the building is removed at once; otherwise it is tinted, marked dismantling
    /// and dead, and given a DismantleTime countdown that OnLateUpdate ends by removing it.
    /// </summary>
    public void Dismantle()
    {
        if (IsDismantling)
        {
            return;
        }
        if (IsCoolTimeRunning)
        {
            return;
        }
        //--- 状态置为 无任务
        if (m_JobParser != null)
        {
            m_JobParser.ClearJobTask();
        }
        SetInvalid();
        if (m_Lo.Type != BuildType.Cave && m_ActorStore != null && m_ActorStore.Count > 0)
        {
            for (int i = 0; i < m_ActorStore.Count; i++)
            {
                IActor actor = Singleton<MapManager>.Instance.GetUnit<IActor>(m_ActorStore[i]);
                if (actor != null)
                {
                    actor.IdeaStateType = IdeaStateType.Reset;
                }
            }
        }
        if (m_Lo.DismantleTime <= 0)
        {
            string message = LaMgr.GetLa("BuildModel_Pop_DismantleComplete");
            message = message.Replace("%name%", m_Lo.Name);
            Singleton<PopMgr>.Instance.Show(message);
            Model<BuildModel, BuildModelEventType>.Instance.RemoveBuild(Id);
        }
        else
        {
            string message = LaMgr.GetLa("BuildModel_Pop_DismantleStart");
            message = message.Replace("%name%", m_Lo.Name);
            // The %time% placeholder receives the dismantle time as plain number text.
            message = message.Replace("%time%", m_Lo.DismantleTime.ToString());
            Singleton<PopMgr>.Instance.Show(message);
            OverlayColor = DismantlingColor;
            // Set before the countdown starts so that OnLateUpdate, when it ends, removes the
            // building instead of raising CoolTimeComplete.
            m_Vo.IsDismantling = true;
            m_Vo.IsDead = true;
            float now = Singleton<TimerHeap>.Instance.Timestamp;
            SetCoolTime(now, now + m_Lo.DismantleTime);
            Model<BuildModel, BuildModelEventType>.Instance.DispatchEvent(BuildModelEventType.Dismantle, Id);
        }
    }

    public bool IsDismantling => m_Vo.IsDismantling;

    public List<long> GetBattleRelations(ForceType type)
    {
        return null;
    }

    public void ClearBattleRelations()
    {
    }
    /// <summary>
    /// 最近一次有效的位置
    /// </summary>
    public void SavePosition()
    {

    }
    #endregion

    #region 统计相关
    /// <summary>
    /// Writes pass through ActorProUtils.FixValue with bounds 0 and int.MaxValue before reaching
    /// the vo.
    /// </summary>
    public virtual int Killed
    {
        get
        {
            return m_Vo.Killed;
        }
        set
        {
            value = ActorProUtils.FixValue(value, 0, int.MaxValue);
            m_Vo.Killed = value;
        }
    }

    public bool IsDead => m_Vo.IsDead;

    /// <summary>
    /// Applies the layer to the GameObject and, when they exist, the skin and HP bar; a skin taken
    /// later in UpdateInfo gets 10 rather than this value.
    /// </summary>
    public virtual int Layer
    {
        get
        {
            return m_Layer;
        }
        set
        {
            m_Layer = value;
            gameObject.layer = m_Layer;
            if (m_Skin != null)
            {
                m_Skin.Layer = m_Layer;
            }
            if (m_HpParser != null)
            {
                m_HpParser.Layer = m_Layer;
            }
        }
    }
    #endregion

    #region 目标列表相关处理
    /// <summary>
    /// Drops the unit from whichever range handlers exist, passing true to RemoveActor in both.
    /// </summary>
    public void RemoveRangeTarget(IUnit unit)
    {
        if (m_AttackRangeHandler != null)
        {
            m_AttackRangeHandler.RemoveActor(unit, true);
        }
        if (m_ViewRangeHandler != null)
        {
            m_ViewRangeHandler.RemoveActor(unit, true);
        }
    }
    #endregion

    #region 是否可视
    /// <summary>
    /// Mirrors the GameObject's active state, which UpdateValidState also switches.
    /// </summary>
    public bool Visible
    {
        get
        {
            return gameObject.activeSelf;
        }
        set
        {
            gameObject.SetActive(value);
        }
    }
    #endregion

    #region 营救状态
    public bool IsRescued { get; set; }
    #endregion

    /// <summary>
    /// Strips the building of what makes it act: countdown, attack range and timer, job parser,
    /// collider, work handler, HP bar, and its items in ItemModel's cache and the runtime store.
    /// The skin, the tip and work-relation listeners and the vo's own store are left alone, so the
    /// building stays visible. Dismantle and InitJobParser call it.
    /// </summary>
    public void SetInvalid()
    {
        StopCoolTime();
        ClearAttackRange();
        ClearAttackCoolTime();

        RemoveJobParser();


        if (m_ColliderHandler != null)
        {
            m_ColliderHandler.Enabled = false;
            // Only the collider component is destroyed, not the GameObject.
            GameObject.Destroy(m_ColliderHandler);
            m_ColliderHandler = null;
        }

        if (m_WorkHandler != null)
        {
            m_WorkHandler.Clear();
            m_WorkHandler = null;
        }

        if (m_HpParser != null)
        {
            Singleton<PoolManager>.Instance.Recover(m_HpParser);
            m_HpParser = null;
        }

        if (m_Store.Count > 0)
        {
            using (var iter = m_Store.GetEnumerator())
            {
                while (iter.MoveNext())
                {
                    Model<ItemModel, BaseModelEvent>.Instance.RemoveItemCache(iter.Current.Value, this);
                }
            }
            m_Store.Clear();
        }
    }

    #region 池化实现
    /// <summary>
    /// Called when the pool hands out this proxy; it only reactivates the GameObject.
    /// </summary>
    public void Impl()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Returns the proxy to the pool: removes listeners on this proxy and its TipModel and
    /// BuildModel subscriptions, releases timers, parser, collider, skin, cooldown display, HP bar
    /// and items, hides the area and range painters, and hands back the select renderer. The tip
    /// unsubscription needs m_Lo to still be the config used when subscribing.
    /// </summary>
    public void Recover()
    {
        StopCoolTime();
        ClearEventListener();
        ClearAttackRange();
        ClearAttackCoolTime();
        RemoveJobParser();
        RemoveTipEventListener();
        ClearWorkRelation();
        m_ActorStore.Clear();
        gameObject.SetActive(false);
        if (m_ColliderHandler != null)
        {
            m_ColliderHandler.Enabled = false;
            GameObject.Destroy(m_ColliderHandler);
            m_ColliderHandler = null;
        }
        if (m_Skin != null)
        {
            Singleton<PoolManager>.Instance.Recover(m_Skin);
            m_Skin = null;
        }
        if (m_WorkHandler != null)
        {
            m_WorkHandler.Clear();
            m_WorkHandler = null;
        }
        if (m_CoolTimeHandler != null)
        {
            Singleton<PoolManager>.Instance.Recover(m_CoolTimeHandler);
            m_CoolTimeHandler = null;
        }
        if (m_HpParser != null)
        {
            Singleton<PoolManager>.Instance.Recover(m_HpParser);
            m_HpParser = null;
        }
        if (m_Store.Count > 0)
        {
            using (var iter = m_Store.GetEnumerator())
            {
                while (iter.MoveNext())
                {
                    Model<ItemModel, BaseModelEvent>.Instance.RemoveItemCache(iter.Current.Value, this);
                }
            }
            m_Store.Clear();
        }
        // Setting false acts only when the flag was true; the renderer is then hidden and parked
        // under the cache transform.
        IsShowAffectArea = false;
        IsShowAttackArea = false;
        Model<BuildModel, BuildModelEventType>.Instance.RecoverSelectRender(m_SelectRender);
        m_SelectRender = null;
        m_IsSelect = false;
        IsRescued = false;
        // Destroys this BuildProxy component at the end of the frame; the GameObject itself stays,
        // inactive.
        GameObject.Destroy(this);
    }
    #endregion
}
