/*
 * Runs one idea for an actor as a chain of behaviour parsers taken from the idea's config. Init
 * stores the actor and parser config, takes a pooled BehaviourVo that every behaviour in the chain
 * shares, and builds the chain. Execute starts the first behaviour, and each Complete event from a
 * behaviour starts the next; after the last one, the parser dispatches Complete. A Break event
 * sends control to the interrupted branch, which releases job claims and either switches the
 * actor's idea state or dispatches Cancel. A nature config, when set, overrides rate and priority,
 * and Recover returns the chain and vo to the pool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Actor;

/// <summary>
/// 解析器
/// </summary>
public class IdeaParser : EventListener<IdeaUpdateEventType>, IPoolInstance, IComparable<IdeaParser>
{
    IActor m_Actor;

    IdeaParserConfigLO m_ParserLo;
    IdeaConfigLO m_IdeaConfigLo;

    NatureConfigLO m_NatureLo;

    IBehaviourParser m_BehaviourParser;
    //行为队列
    List<IBehaviourParser> m_BehaviourList = new List<IBehaviourParser>();
    /// <summary>
    /// Index of the running behaviour; -1 marks an interrupted run, which BehaviourComplete checks
    /// first.
    /// </summary>
    int m_BehaviourProgress;

    int m_BehaviourTotal;

    //流程传递信息
    BehaviourVo m_Vo;

    public void Init(IActor actor, IdeaParserConfigLO lo)
    {

        m_Actor = actor;
        m_ParserLo = lo;


        m_Vo = Singleton<PoolManager>.Instance.Impl<BehaviourVo>();

      
        //初始化想要环节
        InitBehaviourParsers();
    }
    /// <summary>
    /// 修改性格
    /// </summary>
    /// <param name="value"></param>
    public void UpdateNatureFix(NatureConfigLO value)
    {
        m_NatureLo = value;
    }

    public int Id
    {
        get
        {
            return m_ParserLo.id;
        }
    }

    public bool IsNeeds()
    {
        // Without a nature config, the condition check gets 0 as the nature value.
        int value = m_NatureLo != null ? m_NatureLo.Value : 0;
        return ActorProUtils.CheckProCondition(m_Actor, m_ParserLo.ProType, m_ParserLo, value);
    }

    public bool IsValid()
    {
        // The idea is valid only when every behaviour reports valid; an empty chain counts as
        // valid.
        int total = m_BehaviourList.Count;
        if (total > 0)
        {
            for (int i = 0; i < total; i++)
            {
                if (!m_BehaviourList[i].IsValid())
                {
                    return false;
                }
            }
        }

        return true;
    }

    void InitBehaviourParsers()
    {
        // The chain is built only while the list is empty. Recover clears it, so a recovered
        // parser rebuilds it on the next Init.
        if(m_BehaviourList.Count <= 0)
        {
            m_IdeaConfigLo = IdeaConfigLO.Get(m_ParserLo.Idea);
            if (m_IdeaConfigLo != null && m_IdeaConfigLo.Behaviours != null)
            {
                // All behaviours are initialised with this same vo; BehaviourComplete and
                // ResetJobInfo later read its next idea state, work and aid flags and building id.
                m_Vo.Id = m_IdeaConfigLo.id;

                m_BehaviourTotal = m_IdeaConfigLo.Behaviours.Count;
                for (int i = 0; i < m_BehaviourTotal; i++)
                {
                    IBehaviourParser parser = Singleton<BehaviourManager>.Instance.GetParser(m_IdeaConfigLo.Behaviours[i]);
                    parser.Init(m_Actor, m_Vo);
                    m_BehaviourList.Add(parser);

                    parser.AddEventListener(BehaviourEventType.Break, BehaviourBreakHandler);
                    parser.AddEventListener(BehaviourEventType.Complete, BehaviourCompleteHandler);
                }

                // A change to the cared-about property is forwarded as an Update event. Recover
                // removes this listener under the same ProType check.
                if (ProType != ActorProType.None)
                {
                    m_Actor.AddEventListener(ProType, CareProUpdateHandler);
                }
            }
            else
            {
                // With no config or no behaviours, the chain stays empty and no listeners are
                // added.
                Singleton<LogMgr>.Instance.LogError("想法不存在:", m_ParserLo.Idea);
            }
        }
    }

    /// <summary>
    /// 是否命中
    /// </summary>
    /// <returns></returns>
    public bool IsRandomHit()
    {
        float rate = m_ParserLo.Rate;
        if (m_NatureLo != null)
        {
            rate = m_NatureLo.Rate;
        }

        // A nature rate replaces the config rate. A rate of 1 or more always hits and 0 or less
        // never does, while a rate such as 0.3 is left to RandomUtils.GetRandomHit.
        if(rate >= 1f)
        {
            return true;
        }

        if(rate <= 0f)
        {
            return false;
        }

        return RandomUtils.GetRandomHit(rate);
    }

    void CareProUpdateHandler(IEventListener<ActorProType> target, object args = null)
    {
        DispatchEvent(IdeaUpdateEventType.Update);
    }

    void BehaviourBreakHandler(IEventListener<BehaviourEventType> target, object args = null)
    {
        ResetJobInfo(m_Vo);

        IBehaviourParser parser = target as IBehaviourParser;
        // Progress is set to -1 before BehaviourComplete, so that call takes the interrupted
        // branch.
        m_BehaviourProgress = -1;
        BehaviourComplete(parser);
    }

    void BehaviourCompleteHandler(IEventListener<BehaviourEventType> target, object args = null)
    {
        BehaviourComplete(target as IBehaviourParser);
    }

    /// <summary>
    /// 行为执行
    /// </summary>
    public void Execute()
    {
        m_BehaviourProgress = 0;
        m_BehaviourParser = m_BehaviourList[m_BehaviourProgress];
        // A feeling icon takes precedence over text. The text is a random entry of TriggerFeel,
        // localized, shown with the same cooldown value.
        if (m_IdeaConfigLo.TriggerFeelingType != ActorFeelingType.None)
        {
            m_Actor.ThinkPop(m_IdeaConfigLo.TriggerFeelingType, duration: 2, cd: m_IdeaConfigLo.TriggerFeelCD);
        }
        else
        {
            if (m_IdeaConfigLo.TriggerFeel != null)
            {
                m_Actor.ChatPop(LaMgr.GetLa(RandomUtils.GetRandomElm(m_IdeaConfigLo.TriggerFeel)), cd: m_IdeaConfigLo.TriggerFeelCD);
            }
        }
        m_BehaviourParser.Execute();
    }

    public void Stop()
    {
        // Progress is set to -1 first, so a Complete or Break raised by the behaviour after this
        // goes through the interrupted branch. With no running behaviour, only the progress
        // changes.
        m_BehaviourProgress = -1;
        if(m_BehaviourParser != null)
        {
            ResetJobInfo(m_Vo);
            m_Vo.Recover();
            m_BehaviourParser.Stop();
        }
    }

    void BehaviourComplete(IBehaviourParser parser)
    {
        // The next idea state is read before m_Vo.Recover below, so the value set by the
        // behaviours is the one used.
        IdeaStateType stateType = m_Vo.IdeaStateType;

        ///中断回归原点
        if (m_BehaviourProgress < 0)
        {
            ResetJobInfo(m_Vo);
            ClearPackages();

            m_Vo.Recover();
            m_BehaviourParser = null;
            // After an interruption, the actor's idea state is set directly when a next state
            // exists; otherwise listeners get Cancel.
            if(stateType != IdeaStateType.None)
            {
                //转换行为
                m_Actor.IdeaStateType = stateType;
            }
            else
            {
                DispatchEvent(IdeaUpdateEventType.Cancel);
            }
            
            return;
        }

        // Example: with three behaviours, completing index 0 moves to 1 and runs it. Completing
        // index 2 gives 3, which reaches the total and ends the idea.
        m_BehaviourProgress++;
        if(m_BehaviourProgress >= m_BehaviourTotal)
        {
            ResetJobInfo(m_Vo);
            ClearPackages();

            m_Vo.Recover();
            m_BehaviourParser = null;
            if (stateType != IdeaStateType.None)
            {
                // The next state, when there is one, travels as the argument of the Complete
                // event.
                DispatchEvent(IdeaUpdateEventType.Complete, stateType);
            }
            else
            {
                DispatchEvent(IdeaUpdateEventType.Complete);
            }
            
            return;
        }

        m_BehaviourParser = m_BehaviourList[m_BehaviourProgress];
        m_BehaviourParser.Execute();
    }

    //重置工作信息
    void ResetJobInfo(BehaviourVo vo)
    {
        // A work job is given up on the building the vo points at, and an aid job through
        // JobModel, both by actor id.
        if (vo != null)
        {
            //工作行为
            if (vo.IsWork)
            {
                BuildProxy buildProxy = Model<BuildModel, BuildModelEventType>.Instance.GetBuild(m_Vo.ToBuildId);
                if (buildProxy != null)
                {
                    buildProxy.AbandonJob(m_Actor.Id);
                }
            }
            //救助行为
            if (vo.IsAid)
            {
                Model<JobModel, BaseModelEvent>.Instance.AbandonAidJob(m_Actor.Id);
            }
        }
    }

    void ClearPackages()
    {
        // Only riskers have their package cleared.
        if (m_Actor.UnitType == UnitType.Risker)
        {
            //移除抓到的角色
            m_Actor.ClearPackage();
        }
    }

    /// <summary>
    /// 想法名称
    /// </summary>
    public string Idea
    {
        get
        {
            return m_ParserLo.Idea;
        }
    }

    /// <summary>
    /// 在意属性类型
    /// </summary>
    public ActorProType ProType
    {
        get
        {
            return m_ParserLo.ProType;
        }
    }

    /// <summary>
    /// 优先级
    /// </summary>
    public int Priority
    {
        get
        {
            if(m_NatureLo != null)
            {
                return m_NatureLo.Priority;
            }
            return m_ParserLo.Priority;
        }
    }

    /// <summary>
    /// 是否强制执行
    /// </summary>
    public bool IsForce
    {
        get
        {
            return m_ParserLo.IsForce;
        }
    }

    /// <summary>
    /// 当前执行行为名称
    /// </summary>
    public string BehaviourName
    {
        get
        {
            if(m_BehaviourParser != null)
            {
                // Reports the runtime type name of the running behaviour, or an empty string
                // between runs.
                return m_BehaviourParser.GetType().Name;
            }
            return "";
        }
    }

    /// <summary>
    /// 当前执行行为描述
    /// </summary>
    public string BehaviourDesc
    {
        get
        {
            if (m_BehaviourParser != null)
            {
                return m_BehaviourParser.Desc;
            }
            return "";
        }
    }

    /// <summary>
    /// 父想法数据
    /// </summary>
    public IdeaParserConfigLO IdeaParserLo
    {
        get
        {
            return m_ParserLo;
        }
    }

    /// <summary>
    /// 想法数据
    /// </summary>
    public IdeaConfigLO IdeaLo
    {
        get
        {
            return m_IdeaConfigLo;
        }
    }


    public int CompareTo(IdeaParser other)
    {
        // Orders by Priority ascending, so sorting a list puts the lowest priority first; equal
        // priorities compare as 0.
        if (Priority > other.Priority)
        {
            return 1;
        }
        else if (Priority < other.Priority)
        {
            return -1;
        }
        return 0;
    }


    void ClearBehaviourList()
    {
        if (m_BehaviourList != null)
        {
            int total = m_BehaviourList.Count;
            for (int i = 0; i < total; i++)
            {
                // Each behaviour is handed back to the pool as an IPoolInstance before the list is
                // emptied.
                Singleton<PoolManager>.Instance.Recover(m_BehaviourList[i] as IPoolInstance);
            }
            m_BehaviourList.Clear();
        }
    }

    public void Impl()
    {
        
    }

    public void Recover()
    {
        ClearEventListener();
        ClearBehaviourList();

        if (m_Vo != null)
        {
            Singleton<PoolManager>.Instance.Recover(m_Vo);
            m_Vo = null;
        }

        if (m_Actor != null)
        {
            // ProType reads m_ParserLo, so this removal has to come before m_ParserLo is cleared
            // below.
            if (ProType != ActorProType.None)
            {
                m_Actor.RemoveEventListener(ProType, CareProUpdateHandler);
            }
            m_Actor = null;
        }
        m_ParserLo = null;
        m_IdeaConfigLo = null;
        m_NatureLo = null;
        m_BehaviourParser = null;
        m_BehaviourProgress = 0;
        m_BehaviourTotal = 0;
    }
}
