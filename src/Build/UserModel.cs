using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// The player's game mode, cost logs and day clock: a game day passes every User_DayTime seconds
/// of game time (none while the game is paused) and sends DateDayUpdate with the new day.
/// </summary>
public class UserModel : Model<UserModel, UserModelEventType>, ILateUpdate, IMonoHandler
{
    public class UserVo
    {
        public int GameMode { get; set; }
        public int Day { get; set; } = 1;
        /// <summary>Game seconds into the current day.</summary>
        public float DayTime { get; set; }
        /// <summary>Day to the gold (other than research) gained or spent on it.</summary>
        public Dictionary<int, int> OtherCostLogs { get; } = new Dictionary<int, int>();
        /// <summary>Day to the research points gained or spent on it.</summary>
        public Dictionary<int, int> ResearchCostLogs { get; } = new Dictionary<int, int>();
    }

    private UserVo m_Vo;
    private float m_DayLength;

    public override string ModelName { get { return "UserModel"; } }

    public override void InitModelCacheData()
    {
        m_Vo = Singleton<UserCacheMananger>.Instance.GetCacheStore<UserVo>(ModelName);
        if (m_Vo == null)
        {
            m_Vo = new UserVo();
            m_Vo.GameMode = int.Parse(Common.GameSettingLO.Get("User_GameMode").Content);
        }
        m_DayLength = float.Parse(Common.GameSettingLO.Get("User_DayTime").Content, CultureInfo.InvariantCulture);
        Singleton<UpdateManager>.Instance.AddHandler(this);
    }

    public GameModeLO GameModeLo => GameModeLO.Get(m_Vo.GameMode);

    public void OnLateUpdate(float deltaTime)
    {
        m_Vo.DayTime += deltaTime;
        while (m_Vo.DayTime >= m_DayLength)
        {
            m_Vo.DayTime -= m_DayLength;
            m_Vo.Day++;
            DispatchEvent(UserModelEventType.DateDayUpdate, m_Vo.Day);
        }
    }

    public void AddOtherCostLog(int value)
    {
        AddLog(m_Vo.OtherCostLogs, value);
    }

    public void AddResearchCostLog(int value)
    {
        AddLog(m_Vo.ResearchCostLogs, value);
    }

    private void AddLog(Dictionary<int, int> logs, int value)
    {
        int sum;
        logs.TryGetValue(m_Vo.Day, out sum);
        logs[m_Vo.Day] = sum + value;
    }

    public float GetGameModeProConsumeRate(ActorProType type)
    {
        return GetRate(GameModeLo.ProConsumeRate, type);
    }

    public float GetGameModeRewardRate(RewardType type)
    {
        return GetRate(GameModeLo.RewardRate, type);
    }

    private static float GetRate<K>(Dictionary<K, float> rates, K type)
    {
        float rate;
        return rates != null && rates.TryGetValue(type, out rate) ? rate : 1f;
    }

    public override void SaveCacheData()
    {
        Singleton<UserCacheMananger>.Instance.SaveCache(ModelName, null, m_Vo);
    }
}
