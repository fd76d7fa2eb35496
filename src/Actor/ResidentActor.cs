using System;
using System.Collections.Generic;
using Actor;
using Common;
using UnityEngine;

/// <summary>
/// A resident on the map. Its AI runs the ideas of its state: it takes those whose condition holds
/// and runs the one of highest priority; when that one completes or is cancelled it chooses again.
/// It walks the path its behaviour gives it, one frame at a time.
/// </summary>
public abstract class ResidentActor : MonoBehaviourEventListener<ActorProType>, IActor, IUnit
{
    protected RiskerVo m_Vo;
    protected Vector3 m_Position;

    IdeaStateType m_IdeaStateType = IdeaStateType.None;
    List<IdeaParser> m_Ideas = new List<IdeaParser>();
    IdeaParser m_CurIdea;

    List<BuildProxy> m_AssignWorks = new List<BuildProxy>();
    Dictionary<ActorProType, float> m_NatureFixProStore = new Dictionary<ActorProType, float>();
    /// <summary>
    /// Residents this one carries; they are put down where it stands.
    /// </summary>
    List<ResidentActor> m_Package = new List<ResidentActor>();

    List<Vector3> m_Path;
    int m_PathIndex;
    Action m_PathCompleteHandler;

    ActorChatPop m_ChatPop;
    ActorThinkingPop m_ThinkingPop;
    RangeHandler m_ViewRangeHandler;

    static readonly Vector3 PopOffset = new Vector3(0, 0.6f, 0);

    #region 初始化
    /// <summary>
    /// Takes the saved data: place, natures, bubbles, view range and stats. The AI starts on Start.
    /// </summary>
    public void Init(RiskerVo vo)
    {
        m_Vo = vo;
        gameObject.name = vo.Name;
        SetPosition(Singleton<MapManager>.Instance.GetWorldPosition(vo.IsoPosition));

        m_NatureFixProStore.Clear();
        for (int i = 0; i < vo.Natures.Count; i++)
        {
            NatureConfigLO nature = NatureConfigLO.Get(vo.Natures[i]);
            if (nature.Pro != null)
            {
                foreach (KeyValuePair<ActorProType, float> pair in nature.Pro)
                {
                    m_NatureFixProStore.TryGetValue(pair.Key, out float rate);
                    m_NatureFixProStore[pair.Key] = rate + pair.Value;
                }
            }
        }

        m_ChatPop = Singleton<PoolManager>.Instance.Impl<ActorChatPop>();
        m_ChatPop.Init(transform);
        m_ChatPop.Offset = PopOffset;
        m_ChatPop.Visible = true;
        m_ThinkingPop = Singleton<PoolManager>.Instance.Impl<ActorThinkingPop>();
        m_ThinkingPop.Init(transform);
        m_ThinkingPop.Offset = PopOffset;
        m_ThinkingPop.Visible = true;

        GameObject viewGameObject = new GameObject("ViewRange");
        viewGameObject.transform.SetParent(transform);
        viewGameObject.transform.localPosition = Vector3.zero;
        m_ViewRangeHandler = viewGameObject.AddComponent<RangeHandler>();
        m_ViewRangeHandler.Enabled = true;
        // A range setting counts in the units of the towers' ranges (BuildProxy: AtkRange * 0.4).
        m_ViewRangeHandler.InitSphereCollider(this, RangeType.View, Vector2.zero,
            Model<RiskerModel, RiskerModelEvent>.Instance.ProFactor.ViewRange * 0.4f, MapType.RangeCareTags, ForceType.Enemy);

        ActorProUtils.RefreshResidentPro(this);
    }

    /// <summary>
    /// Starts the AI in its default state, or fallen, unless a state was given already.
    /// </summary>
    void Start()
    {
        if (m_IdeaStateType == IdeaStateType.None)
        {
            if (m_Vo.IsDead)
            {
                FallDown();
            }
            else
            {
                IdeaStateType = IdeaStateType.Reset;
            }
        }
    }

    /// <summary>
    /// Lies down and waits for aid.
    /// </summary>
    void FallDown()
    {
        IdeaStateType = IdeaStateType.FallDown;
        Model<JobModel, BaseModelEvent>.Instance.AddFallDown(Id);
    }

    /// <summary>
    /// Gets up from a fall with full health and goes back to its default ideas.
    /// </summary>
    public void GetUp()
    {
        m_Vo.IsDead = false;
        Health = ActorProLimitType.HealthMaxValue;
        IdeaStateType = IdeaStateType.Reset;
    }

    void Update()
    {
        if (Singleton<UpdateManager>.Instance.IsPause)
        {
            return;
        }
        if (m_Path != null)
        {
            Vector3 next = Vector3.MoveTowards(m_Position, m_Path[m_PathIndex], ProVo.MoveSpeed * Time.deltaTime);
            SetPosition(next);
            if (next == m_Path[m_PathIndex] && ++m_PathIndex >= m_Path.Count)
            {
                Action handler = m_PathCompleteHandler;
                StopMove();
                handler();
            }
        }
        // A completed or cancelled idea is followed by a new choice on the next frame.
        if (m_CurIdea == null)
        {
            UpdateAi();
        }
    }
    #endregion

    #region 想法
    public IdeaStateType IdeaStateType
    {
        get { return m_IdeaStateType; }
        set
        {
            if (value == IdeaStateType.Reset)
            {
                value = Singleton<IdeaManager>.Instance.GetDefaultIdeaState(UnitType);
            }
            // The old ideas are out of reach before the current one stops, as stopping it may
            // ask the AI to choose again.
            IdeaParser cur = m_CurIdea;
            List<IdeaParser> ideas = m_Ideas;
            m_CurIdea = null;
            m_Ideas = new List<IdeaParser>();
            if (cur != null)
            {
                cur.Stop();
            }
            for (int i = 0; i < ideas.Count; i++)
            {
                Singleton<PoolManager>.Instance.Recover(ideas[i]);
            }
            m_IdeaStateType = value;
            List<IdeaParserConfigLO> list = Singleton<IdeaManager>.Instance.GetIdeaList(value);
            if (list != null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    IdeaParser idea = Singleton<PoolManager>.Instance.Impl<IdeaParser>();
                    idea.Init(this, list[i]);
                    for (int j = 0; j < m_Vo.Natures.Count; j++)
                    {
                        NatureConfigLO nature = NatureConfigLO.Get(m_Vo.Natures[j]);
                        if (nature.Parser == list[i].id)
                        {
                            idea.UpdateNatureFix(nature);
                        }
                    }
                    idea.AddEventListener(IdeaUpdateEventType.Update, IdeaUpdateHandler);
                    idea.AddEventListener(IdeaUpdateEventType.Cancel, IdeaEndHandler);
                    idea.AddEventListener(IdeaUpdateEventType.Complete, IdeaEndHandler);
                    m_Ideas.Add(idea);
                }
            }
            // Highest priority first.
            m_Ideas.Sort((a, b) => b.CompareTo(a));
        }
    }

    /// <summary>
    /// Chooses among the ideas of the state. While one runs, only a forced idea of higher priority
    /// takes its place.
    /// </summary>
    public void UpdateAi()
    {
        for (int i = 0; i < m_Ideas.Count; i++)
        {
            IdeaParser idea = m_Ideas[i];
            if (m_CurIdea != null)
            {
                if (idea == m_CurIdea || idea.Priority <= m_CurIdea.Priority)
                {
                    return;
                }
                if (!idea.IsForce)
                {
                    continue;
                }
            }
            if (idea.IsNeeds() && idea.IsValid() && idea.IsRandomHit())
            {
                IdeaParser cur = m_CurIdea;
                m_CurIdea = idea;
                if (cur != null)
                {
                    cur.Stop();
                }
                if (m_CurIdea == idea)
                {
                    idea.Execute();
                }
                return;
            }
        }
    }

    /// <summary>
    /// The current idea, or null while none runs.
    /// </summary>
    public IdeaParser CurIdea => m_CurIdea;

    void IdeaUpdateHandler(IEventListener<IdeaUpdateEventType> target, object args)
    {
        UpdateAi();
    }

    /// <summary>
    /// An idea that completes with a state puts the resident in that state.
    /// </summary>
    void IdeaEndHandler(IEventListener<IdeaUpdateEventType> target, object args)
    {
        if (target == m_CurIdea)
        {
            m_CurIdea = null;
            if (args is IdeaStateType)
            {
                IdeaStateType = (IdeaStateType)args;
            }
        }
    }
    #endregion

    #region 移动
    public Vector3 Position => m_Position;

    public void SetPosition(Vector3 position)
    {
        m_Position = position;
        transform.position = IsometricUtils.FixActorPositionZ(position);
        for (int i = 0; i < m_Package.Count; i++)
        {
            m_Package[i].SetPosition(position);
        }
    }

    /// <summary>
    /// Walks the path at its move speed, then calls onComplete.
    /// </summary>
    public void MoveTo(List<Vector3> path, Action onComplete)
    {
        m_Path = path;
        m_PathIndex = 0;
        m_PathCompleteHandler = onComplete;
    }

    public void StopMove()
    {
        m_Path = null;
        m_PathCompleteHandler = null;
    }
    #endregion

    #region 属性
    public long Id => m_Vo.Id;
    public string Name => m_Vo.Name;
    public abstract UnitType UnitType { get; }
    public int Level => m_Vo.Level;
    public UnitProVo BaseProVo => m_Vo.BaseProVo;
    public UnitProVo ProVo => m_Vo.ProVo;
    public int WorkTimes => m_Vo.WorkTimes;
    public int Killed => m_Vo.Killed;
    public int BattleIndex => m_Vo.BattleIndex;
    public bool IsDead => m_Vo.IsDead;
    public float PathDistance { get; set; }
    public RangeHandler ViewRangeHandler => m_ViewRangeHandler;

    public int Happiness
    {
        set
        {
            ProVo.Happiness = ActorProUtils.FixValue(value, ActorProLimitType.HappinessMinValue, ActorProLimitType.HappinessMaxValue);
            DispatchEvent(ActorProType.Happiness);
        }
    }

    public int Energy
    {
        get { return m_Vo.Energy; }
        set
        {
            m_Vo.Energy = ActorProUtils.FixValue(value, ActorProLimitType.EnergyMinValue, ActorProLimitType.EnergyMaxValue);
            DispatchEvent(ActorProType.Energy);
        }
    }

    /// <summary>
    /// At no health the resident falls down.
    /// </summary>
    public int Health
    {
        get { return m_Vo.Health; }
        set
        {
            m_Vo.Health = ActorProUtils.FixValue(value, ActorProLimitType.HealthMinValue, ActorProLimitType.HealthMaxValue);
            DispatchEvent(ActorProType.Health);
            if (m_Vo.Health <= 0 && !m_Vo.IsDead)
            {
                m_Vo.IsDead = true;
                FallDown();
            }
        }
    }

    public int Satiation
    {
        get { return m_Vo.Satiation; }
        set
        {
            m_Vo.Satiation = ActorProUtils.FixValue(value, ActorProLimitType.SatiationMinValue, ActorProLimitType.SatiationMaxValue);
            DispatchEvent(ActorProType.Satiation);
        }
    }

    public int Recreation
    {
        get { return m_Vo.Recreation; }
        set
        {
            m_Vo.Recreation = ActorProUtils.FixValue(value, ActorProLimitType.RecreationMinValue, ActorProLimitType.RecreationMaxValue);
            DispatchEvent(ActorProType.Recreation);
        }
    }

    public bool FixHp(int value)
    {
        ProVo.Hp = ActorProUtils.FixValue(ProVo.Hp + value, 0, ProVo.HpMax);
        DispatchEvent(ActorProType.Hp);
        return ProVo.Hp <= 0;
    }

    /// <summary>
    /// Counts a finished job; the rank tips set the count against the next rank's.
    /// </summary>
    public void AddWorkTimes()
    {
        m_Vo.WorkTimes++;
    }

    /// <summary>
    /// The sum of the worn items' stat.
    /// </summary>
    public int GetUsingEquipFixPro(ActorProType type)
    {
        int value = 0;
        for (int i = 0; i < m_Vo.Equips.Count; i++)
        {
            Items.ItemConfigLO item = Items.ItemConfigLO.Get(m_Vo.Equips[i]);
            if (item.Pro != null && item.Pro.TryGetValue(type, out int pro))
            {
                value += pro;
            }
        }
        return value;
    }

    public RankConfigLO GetRankLo()
    {
        return RankConfigLO.Get(m_Vo.Rank);
    }

    public int RankAtk()
    {
        return GetRankLo().Atk;
    }

    /// <summary>
    /// The sum of the natures' rates for the stat.
    /// </summary>
    public float GetNatureFixProRate(ActorProType type)
    {
        m_NatureFixProStore.TryGetValue(type, out float rate);
        return rate;
    }

    public int GetBuffFixPro(ActorProType type)
    {
        int value = 0;
        for (int i = 0; i < m_Vo.Buffs.Count; i++)
        {
            if (m_Vo.Buffs[i].ProType == type)
            {
                value += m_Vo.Buffs[i].Value;
            }
        }
        return value;
    }

    /// <summary>
    /// The first buff with the tag, or null.
    /// </summary>
    public Buffs.BuffParser GetBuffParser(string tag)
    {
        return m_Vo.Buffs.Find((e) => e.Tag == tag);
    }

    public List<string> GetBuffDesc(ActorProType type, bool isShowValue)
    {
        List<string> list = new List<string>();
        for (int i = 0; i < m_Vo.Buffs.Count; i++)
        {
            if (m_Vo.Buffs[i].ProType == type)
            {
                list.Add(m_Vo.Buffs[i].GetDesc(isShowValue));
            }
        }
        return list;
    }
    #endregion

    #region 气泡
    public void ThinkPop(ActorFeelingType type, float duration, float cd)
    {
        m_ThinkingPop.Show(type, duration, cd);
    }

    public void ChatPop(string info, float cd)
    {
        m_ChatPop.Chat(info, cd);
    }
    #endregion

    #region 工作
    public long Home
    {
        get { return m_Vo.Home; }
        set { m_Vo.Home = value; }
    }

    public List<BuildProxy> AssignWorks => m_AssignWorks;

    public void AddAssignWork(BuildProxy proxy)
    {
        if (!m_AssignWorks.Contains(proxy))
        {
            m_AssignWorks.Add(proxy);
        }
    }

    public void RemoveAssignWork(BuildProxy proxy)
    {
        m_AssignWorks.Remove(proxy);
    }

    /// <summary>
    /// A resident assigned to buildings works only there; any other works where its home lies in
    /// the building's work area (home affect size on each side) and a path leads.
    /// </summary>
    public bool IsValidWorkRect(BuildProxy proxy)
    {
        if (m_AssignWorks.Count > 0)
        {
            return m_AssignWorks.Contains(proxy);
        }
        BuildProxy home = Model<BuildModel, BuildModelEventType>.Instance.GetBuild(Home);
        if (home == null)
        {
            return false;
        }
        int size = Model<BuildModel, BuildModelEventType>.Instance.GetHomeAffectSize();
        if (Mathf.Abs(home.IsoPosition.x - proxy.IsoPosition.x) > size || Mathf.Abs(home.IsoPosition.y - proxy.IsoPosition.y) > size)
        {
            return false;
        }
        return proxy.FindPath(m_Position) != null;
    }

    /// <summary>
    /// Picks up a resident, who then moves with this one.
    /// </summary>
    public void CarryActor(ResidentActor actor)
    {
        m_Package.Add(actor);
        actor.SetPosition(m_Position);
    }

    public void ClearPackage()
    {
        m_Package.Clear();
    }

    /// <summary>
    /// Puts down the residents it carries where it stands.
    /// </summary>
    public void StopCarryActor(bool isPutDown)
    {
        if (isPutDown)
        {
            for (int i = 0; i < m_Package.Count; i++)
            {
                m_Package[i].SetPosition(m_Position);
            }
        }
        m_Package.Clear();
    }
    #endregion
}
