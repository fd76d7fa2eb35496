using System.Collections.Generic;

/// <summary>
/// The towns that send visitors (those the Visitor_UnlockTowns setting lists) and the visitor
/// groups staying at the hotels, by hotel.
/// </summary>
public class VisitorModel : Model<VisitorModel, VisitorModelEventType>
{
    private List<TownVo> m_Towns = new List<TownVo>();
    private Dictionary<long, TownVo> m_Groups = new Dictionary<long, TownVo>();

    public override string ModelName { get { return "VisitorModel"; } }

    public override void InitModelCacheData()
    {
        m_Towns.Clear();
        m_Groups.Clear();
        foreach (string id in Common.GameSettingLO.Get("Visitor_UnlockTowns").Content.Split(','))
        {
            TownVo vo = new TownVo();
            vo.Id = int.Parse(id);
            m_Towns.Add(vo);
        }
    }

    public TownVo GetAnyUnlockTownVo()
    {
        return m_Towns.Count > 0 ? RandomUtils.GetRandomElm(m_Towns) : null;
    }

    /// <summary>
    /// Visitors of that town stay at the hotel; false when the town is not unlocked.
    /// </summary>
    public bool AddVisitorGroup(long buildId, int townId)
    {
        TownVo town = m_Towns.Find(t => t.Id == townId);
        if (town != null)
        {
            m_Groups[buildId] = town;
        }
        return town != null;
    }

    public bool HasVisitorGroup(long buildId)
    {
        return m_Groups.ContainsKey(buildId);
    }

    public void RemoveVisitorGroup(long buildId)
    {
        m_Groups.Remove(buildId);
    }

    public override void SaveCacheData()
    {
    }
}
