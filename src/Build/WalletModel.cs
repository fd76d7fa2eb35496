/// <summary>
/// The player's gold, gems and research points. A new game starts with the Wallet_Start* settings.
/// </summary>
public class WalletModel : Model<WalletModel, WalletModelEvent>
{
    /// <summary>
    /// The saved form of the wallet, stored and loaded whole by the user cache.
    /// </summary>
    public class WalletVo
    {
        public int Gold { get; set; }
        public int Gem { get; set; }
        public int Research { get; set; }
    }

    private WalletVo m_Vo;

    public override string ModelName { get { return "WalletModel"; } }

    /// <summary>
    /// Takes the saved wallet; only when no save exists are the start settings used.
    /// </summary>
    public override void InitModelCacheData()
    {
        m_Vo = Singleton<UserCacheMananger>.Instance.GetCacheStore<WalletVo>(ModelName);
        if (m_Vo == null)
        {
            m_Vo = new WalletVo();
            m_Vo.Gold = GetSetting("Wallet_StartGold");
            m_Vo.Gem = GetSetting("Wallet_StartGem");
            m_Vo.Research = GetSetting("Wallet_StartResearch");
        }
    }

    private static int GetSetting(string key)
    {
        Common.GameSettingLO lo = Common.GameSettingLO.Get(key);
        // A missing setting gives 0, while a present one that is not an integer makes int.Parse
        // throw.
        return lo != null ? int.Parse(lo.Content) : 0;
    }

    /// <summary>
    /// The setters write straight into the saved object, and nothing here limits the value.
    /// </summary>
    public int Gold
    {
        get { return m_Vo.Gold; }
        set { m_Vo.Gold = value; }
    }

    public int Gem
    {
        get { return m_Vo.Gem; }
        set { m_Vo.Gem = value; }
    }

    public int Research
    {
        get { return m_Vo.Research; }
        set { m_Vo.Research = value; }
    }

    /// <summary>
    /// Saves the same object the properties change, so every change made before this call is kept.
    /// </summary>
    public override void SaveCacheData()
    {
        Singleton<UserCacheMananger>.Instance.SaveCache(ModelName, null, m_Vo);
    }
}
