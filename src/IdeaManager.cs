/*
 * Indexes the default idea configs by idea state and maps each unit type to its starting idea
 * state. Init builds each table once, only while it is still null. GetIdeaList calls Init itself,
 * but GetDefaultIdeaState does not, so Init has to run before it.
 */
using System.Collections.Generic;
using Actor;
using UnityEngine;

/// <summary>
/// 想法
/// </summary>
public class IdeaManager : Singleton<IdeaManager>
{
    Dictionary<IdeaStateType, List<IdeaParserConfigLO>> m_IdeaStore;

    Dictionary<UnitType, IdeaStateType> m_DefaultIdeaStore;

    public void Init()
    {
        if (m_IdeaStore == null)
        {
            m_IdeaStore = new Dictionary<IdeaStateType, List<IdeaParserConfigLO>>();
            //遍历所有默认的想法
            foreach (KeyValuePair<int, IdeaParserConfigLO> current in IdeaParserConfigLO.Dictionary)
            {
                // Only configs flagged IsDefault are indexed. A config listing several states is
                // added to each state's list, and a state listed twice in the same config adds it
                // twice.
                if (current.Value.IsDefault)
                {
                    if (current.Value.State != null)
                    {
                        if (current.Value.State.Count > 0)
                        {
                            for (int i = 0; i < current.Value.State.Count; i++)
                            {
                                if (!m_IdeaStore.ContainsKey(current.Value.State[i]))
                                {
                                    m_IdeaStore.Add(current.Value.State[i], new List<IdeaParserConfigLO>());
                                }
                                m_IdeaStore[current.Value.State[i]].Add(current.Value);
                            }
                        }
                    }
                }
            }
        }

        if (m_DefaultIdeaStore == null)
        {
            m_DefaultIdeaStore = new Dictionary<UnitType, IdeaStateType>();
            m_DefaultIdeaStore.Add(UnitType.Risker, IdeaStateType.Idle);
            m_DefaultIdeaStore.Add(UnitType.Visitor, IdeaStateType.Visitor);
            m_DefaultIdeaStore.Add(UnitType.VisitorBus, IdeaStateType.VisitorBus);
            m_DefaultIdeaStore.Add(UnitType.WildEnemy, IdeaStateType.WildEnemy);
            m_DefaultIdeaStore.Add(UnitType.BattleEnemy, IdeaStateType.BattleEnemy);
            m_DefaultIdeaStore.Add(UnitType.BattleBox, IdeaStateType.BattleBox);
            m_DefaultIdeaStore.Add(UnitType.CaveSpawnEnemy, IdeaStateType.CaveSpawnEnemy);
        }
    }

    public IdeaStateType GetDefaultIdeaState(UnitType type)
    {
        // A unit type missing from the table makes the dictionary indexer throw
        // KeyNotFoundException.
        return m_DefaultIdeaStore[type];
    }

    public List<IdeaParserConfigLO> GetIdeaList(IdeaStateType stateType)
    {
        Init();
        if (m_IdeaStore.ContainsKey(stateType))
        {
            // Returns the stored list itself, not a copy, so changing it changes the index. A
            // state with no default ideas gives null.
            return m_IdeaStore[stateType];
        }

        return null;
    }
}
