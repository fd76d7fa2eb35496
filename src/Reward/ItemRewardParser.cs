using Items;
using UnityEngine;

/// <summary>
/// An item reward (RewardList.AddItemReward): Code is the item's id. A resident given a piece of
/// equipment wears it in place of the one in the same slot (item type); goods have no place on a
/// resident and are not credited. As a cost, the resident's worn copies of the item are taken off.
/// </summary>
public class ItemRewardParser : BaseRewardParser
{
    public override RewardTargetType TargetType => RewardTargetType.Risker;

    public override string Name => ItemConfigLO.Get(m_Code).Name;

    /// <summary>
    /// Player buffs are for the wallet; only the game mode's rate applies.
    /// </summary>
    public override int GetResultAmount(float factor = 1f)
    {
        return Mathf.CeilToInt(m_Amount * factor * FixFactor);
    }

    public override bool CheckEnoughCost(long id, float factor = 1f)
    {
        RiskerVo vo = Model<RiskerModel, RiskerModelEvent>.Instance.GetRiskerVo(id);
        return vo != null && vo.Equips.FindAll(e => e == m_Code).Count >= Mathf.FloorToInt(m_Amount * factor);
    }

    public override bool WriteIn(long id, float factor = 1f)
    {
        ItemConfigLO itemLo = ItemConfigLO.Get(m_Code);
        RiskerVo vo = Model<RiskerModel, RiskerModelEvent>.Instance.GetRiskerVo(id);
        if (vo == null || itemLo.Type == ItemType.Cargo || GetResultAmount(factor) <= 0)
        {
            return false;
        }
        vo.Equips.RemoveAll(e => ItemConfigLO.Get(e).Type == itemLo.Type);
        vo.Equips.Add(m_Code);
        RefreshResident(id);
        return true;
    }

    /// <summary>
    /// Credits the item and pops it over the source position.
    /// </summary>
    public override bool WriteIn(Vector3 from, long id, float factor = 1f)
    {
        if (!WriteIn(id, factor))
        {
            return false;
        }
        var popArgs = ActorProUtils.GetRewardPopArgs(from.ToString(), Type, GetResultAmount(factor), ItemConfigLO.Get(m_Code));
        if (popArgs != null)
        {
            Singleton<RewardPopManager>.Instance.PlayPop(popArgs, from + new Vector3(0f, 0.3f, 0f));
        }
        return true;
    }

    public override bool CostIn(long id, float factor = 1f)
    {
        RiskerVo vo = Model<RiskerModel, RiskerModelEvent>.Instance.GetRiskerVo(id);
        if (vo == null)
        {
            return false;
        }
        for (int i = Mathf.FloorToInt(m_Amount * factor); i > 0; i--)
        {
            vo.Equips.Remove(m_Code);
        }
        RefreshResident(id);
        return true;
    }

    private void RefreshResident(long id)
    {
        IActor actor = Singleton<MapManager>.Instance.GetUnit<IActor>(id);
        if (actor != null)
        {
            ActorProUtils.RefreshResidentPro(actor);
        }
    }
}
