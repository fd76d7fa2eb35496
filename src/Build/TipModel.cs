using System.Collections.Generic;

/// <summary>
/// Tips to the player: a new-build tip for each building unlocked and not yet seen in the build
/// menu. A change sends NewBuild, for the menu's entries, and Update, for the buildings that care.
/// </summary>
public class TipModel : Model<TipModel, TipModelEventType>
{
    private List<int> m_NewBuilds;

    public override string ModelName { get { return "TipModel"; } }

    public override void InitModelCacheData()
    {
        m_NewBuilds = Singleton<UserCacheMananger>.Instance.GetCacheStore<List<int>>(ModelName) ?? new List<int>();
        Model<BuildModel, BuildModelEventType>.Instance.AddEventListener(BuildModelEventType.BuildUnlockUpdate, BuildUnlockUpdateHandler);
    }

    private void BuildUnlockUpdateHandler(IEventListener<BuildModelEventType> target, object args)
    {
        int id = (int)args;
        if (!m_NewBuilds.Contains(id))
        {
            m_NewBuilds.Add(id);
            DispatchEvent(TipModelEventType.NewBuild, id);
            DispatchEvent(TipModelEventType.Update);
        }
    }

    /// <summary>
    /// Whether a tip of that kind waits.
    /// </summary>
    public bool HasTip(TipModelEventType tip)
    {
        return tip == TipModelEventType.NewBuild && m_NewBuilds.Count > 0;
    }

    public bool HasNewBuildTip(int configId)
    {
        return m_NewBuilds.Contains(configId);
    }

    public void RemoveNewBuildTip(int configId)
    {
        if (m_NewBuilds.Remove(configId))
        {
            DispatchEvent(TipModelEventType.NewBuild, configId);
            DispatchEvent(TipModelEventType.Update);
        }
    }

    public override void SaveCacheData()
    {
        Singleton<UserCacheMananger>.Instance.SaveCache(ModelName, null, m_NewBuilds);
    }
}
