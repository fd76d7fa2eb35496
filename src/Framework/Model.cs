/// <summary>
/// A game model: one instance, its own events, and data kept between runs under ModelName.
/// </summary>
public abstract class Model<T, E> : EventListener<E> where T : Model<T, E>, new()
{
    private static T s_Instance;

    public static T Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new T();
            }
            return s_Instance;
        }
    }

    public abstract string ModelName { get; }

    /// <summary>
    /// Reads the saved data and the config this model needs.
    /// </summary>
    public abstract void InitModelCacheData();

    public abstract void SaveCacheData();

    /// <summary>
    /// Drops the saved data of this model.
    /// </summary>
    public virtual void ClearCacheData()
    {
        Singleton<UserCacheMananger>.Instance.RemoveCache(ModelName);
    }
}
