using System.Collections.Generic;

/// <summary>
/// The player's reward buffs: a rate by buff type that the wallet parsers add to their factor.
/// </summary>
public class PlayerBuffModel : Model<PlayerBuffModel, PlayerBuffModelEventType>
{
    private Dictionary<PlayerBuffType, float> m_Rates = new Dictionary<PlayerBuffType, float>();

    public override string ModelName
    {
        get { return "PlayerBuffModel"; }
    }

    public override void InitModelCacheData()
    {
        m_Rates = Singleton<UserCacheMananger>.Instance.GetCacheStore<Dictionary<PlayerBuffType, float>>(ModelName)
            ?? new Dictionary<PlayerBuffType, float>();
    }

    public override void SaveCacheData()
    {
        Singleton<UserCacheMananger>.Instance.SaveCache(ModelName, null, m_Rates);
    }

    /// <summary>
    /// The rate of that buff, 0 when the player has none.
    /// </summary>
    public float GetProFixRate(PlayerBuffType type)
    {
        float rate;
        m_Rates.TryGetValue(type, out rate);
        return rate;
    }
}
