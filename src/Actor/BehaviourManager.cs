/*
 * Turns a behaviour name from an idea's config into a pooled instance of the type that the name
 * maps to.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Makes the behaviour that an idea names, from the pool.
/// </summary>
public class BehaviourManager : Singleton<BehaviourManager>
{
    Dictionary<string, Type> m_Parsers = new Dictionary<string, Type>
    {
        { "Wait", typeof(WaitBehaviour) },
        { "MoveToJob", typeof(MoveToJobBehaviour) },
        { "Work", typeof(WorkBehaviour) },
        { "MoveToAid", typeof(MoveToAidBehaviour) },
        { "CarryHome", typeof(CarryHomeBehaviour) },
        { "PutDown", typeof(PutDownBehaviour) },
    };

    public IBehaviourParser GetParser(string name)
    {
        // An unknown name throws from the dictionary indexer. A pooled object that is not an
        // IBehaviourParser comes back null from the as-cast.
        return Singleton<PoolManager>.Instance.Impl(m_Parsers[name]) as IBehaviourParser;
    }
}
