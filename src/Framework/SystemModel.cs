using System.Collections.Generic;

/// <summary>
/// Hands out ids that stay unique across runs, counted per model name.
/// </summary>
public class SystemModel : Model<SystemModel, BaseModelEvent>
{
    private Dictionary<string, long> m_Ids = new Dictionary<string, long>();

    public override string ModelName { get { return "SystemModel"; } }

    public override void InitModelCacheData()
    {
        m_Ids = Singleton<UserCacheMananger>.Instance.GetCacheStore<Dictionary<string, long>>(ModelName)
            ?? new Dictionary<string, long>();
    }

    public override void SaveCacheData()
    {
        Singleton<UserCacheMananger>.Instance.SaveCache(ModelName, null, m_Ids);
    }

    /// <summary>
    /// The next id for that model name, starting at 1.
    /// </summary>
    public long GetId(string modelName)
    {
        long id;
        m_Ids.TryGetValue(modelName, out id);
        m_Ids[modelName] = ++id;
        return id;
    }
}
