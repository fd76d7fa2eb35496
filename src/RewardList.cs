/*
 * Collects reward parsers, each built from a reward entry, so a batch of rewards can be granted,
 * charged, checked, described or shown as popups together. Parsers come from RewardModel by reward
 * type and are initialised from the entry. The list and its parsers are pooled. The grant and cost
 * methods return the list, and through Recover every parser, to the pool unless recover is false,
 * so a list must not be used after such a call.
 */
using System.Collections.Generic;
using Items;
using UnityEngine;

public class RewardList : IPoolInstance {
    /// <summary>
    /// Insertion order is the order of grants, descriptions and popups, and several parsers of one
    /// type may be held.
    /// </summary>
    private List<IRewardParser> m_Parsers = new List<IRewardParser>();

    public void AddRewards(List<jsonDataLo.RewardLo> list) {
        for (int i = 0, imax = list.Count; i < imax; i++) {
            AddReward(list[i]);
        }
    }

    public void AddReward(jsonDataLo.RewardLo lo) {
        // The parser is initialised from the entry before it is stored.
        IRewardParser ret = Model<RewardModel, BaseModelEvent>.Instance.GetParser(lo.Type);
        ret.Init(lo);
        m_Parsers.Add(ret);
    }

    /// <summary>
    /// Builds a throwaway entry so rewards made in code go through the same parser lookup as loaded
    /// ones.
    /// </summary>
    public void AddReward(RewardType type, int amount, int code = 0) {
        jsonDataLo.RewardLo lo = new jsonDataLo.RewardLo();
        lo.Type = type;
        lo.Amount = amount;
        lo.Code = code;
        AddReward(lo);
    }

    /// <summary>
    /// Stores the given parser as it is, without Init, and it is recovered with this list.
    /// </summary>
    public void AddReward(IRewardParser parser) {
        m_Parsers.Add(parser);
    }

    public void AddReward(RewardList rewardList) {
        var listOtherParsers = rewardList.m_Parsers;
        for (int i = 0, imax = listOtherParsers.Count; i < imax; i++) {
            var otherParser = listOtherParsers[i];
            // Stackable parsers fold into the first parser of the same type here, so Gold 100
            // merged with Gold 50 leaves one Gold 150. The raw BaseAmount is summed, so FixFactor
            // is applied only once, when the amount is read.
            if (otherParser.IsOverlay) {
                var parser = GetSimpleParser(otherParser.Type);
                // With no match, or for non-stacking types, the other list's parser object itself
                // is added. Both lists then hold it, and recovering either one returns it to the
                // pool.
                if (parser != null)
                    parser.BaseAmount += otherParser.BaseAmount;
                else
                    AddReward(otherParser);
            }
            else {
                AddReward(otherParser);
            }
        }
    }

    /// <summary>
    /// 添加物品
    /// </summary>
    /// <param name="itemLo"></param>
    /// <param name="amount"></param>
    public void AddItemReward(ItemConfigLO itemLo, int amount) {
        // Items are stored as an ActorItem entry whose code is the item config id.
        jsonDataLo.RewardLo lo = new jsonDataLo.RewardLo();
        lo.Type = RewardType.ActorItem;
        lo.Amount = amount;
        lo.Code = itemLo.id;
        AddReward(lo);
    }

    public void WriteIn(List<long> actors, float factor = 1f, bool recover = true) {
        for (int i = 0, imax = m_Parsers.Count; i < imax; i++) {
            var parser = m_Parsers[i];
            switch (parser.TargetType) {
                case RewardTargetType.Player:
                    // Player-wide rewards get -1 as the target id.
                    parser.WriteIn(-1, factor);
                    break;
                case RewardTargetType.Risker:
                    // A null actors list means every resident. The fetched list is kept in the
                    // parameter, so later Risker parsers in the same call reuse it. An empty list
                    // grants nothing.
                    actors ??= Model<RiskerModel, RiskerModelEvent>.Instance.GetResidentList();
                    if (actors != null && actors.Count > 0) {
                        for (int j = 0; j < actors.Count; j++) {
                            parser.WriteIn(actors[j], factor);
                        }
                    }
                    break;
                default:
                    parser.WriteIn(-1, factor);
                    break;
            }
        }

        // Recovery runs after all grants and returns this list and its parsers to the pool.
        if (recover) {
            Singleton<PoolManager>.Instance.Recover(this);
        }
    }

    /// <summary>
    /// Uses the same routing as the list-based WriteIn but passes the source point, so parsers such
    /// as gold can show a pop there.
    /// </summary>
    public void WriteIn(Vector3 from, List<long> actors, float factor = 1f, bool recover = true)
    {
        for (int i = 0, imax = m_Parsers.Count; i < imax; i++) {
            var parser = m_Parsers[i];
            switch (parser.TargetType) {
                case RewardTargetType.Player:
                    parser.WriteIn(from, -1, factor);
                    break;
                case RewardTargetType.Risker:
                    actors ??= Model<RiskerModel, RiskerModelEvent>.Instance.GetResidentList();
                    if (actors != null && actors.Count > 0) {
                        for (int j = 0; j < actors.Count; j++) {
                            parser.WriteIn(from, actors[j], factor);
                        }
                    }

                    break;
                default:
                    parser.WriteIn(from, -1, factor);
                    break;
            }
        }

        if (recover) {
            Singleton<PoolManager>.Instance.Recover(this);
        }
    }

    public void WriteIn(long id, bool recover = true) {
        WriteIn(new List<long>() { id }, 1f, recover);
    }

    public void WriteIn(bool recover = true) {
        WriteIn((List<long>)null, 1f, recover);
    }

    public void WriteIn(Vector3 from, long id, bool recover = true) {
        WriteIn(from, new List<long>() { id }, 1f, recover);
    }

    public void WriteIn(Vector3 from, bool recover = true) {
        WriteIn(from, (List<long>)null, 1f, recover);
    }

    public void WriteInFactor(float factor, bool recover = true) {
        WriteIn((List<long>)null, factor, recover);
    }

    /// <summary>
    /// Charges without checking balances, so run CheckEnoughCost first.
    /// </summary>
    public void CostIn(List<long> actors, float factor = 1f, bool recover = true) {
        for (int i = 0, imax = m_Parsers.Count; i < imax; i++) {
            var parser = m_Parsers[i];
            switch (parser.TargetType) {
                case RewardTargetType.Player:
                    parser.CostIn(-1, factor);
                    break;
                case RewardTargetType.Risker:
                    // Unlike WriteIn there is no resident fallback here. A null actors list
                    // charges no Risker reward, and other target types are skipped.
                    if (actors != null) {
                        for (int j = 0; j < actors.Count; j++) {
                            parser.CostIn(actors[j], factor);
                        }
                    }

                    break;
                default:
                    break;
            }
        }

        if (recover) {
            Singleton<PoolManager>.Instance.Recover(this);
        }
    }

    public void PopRewards(float factor = 1f, bool isSimpleValue = true) {
        if (m_Parsers != null && m_Parsers.Count > 0) {
            for (int i = 0, imax = m_Parsers.Count; i < imax; i++) {
                var parser = m_Parsers[i];
                Singleton<PopMgr>.Instance.Show(parser.Desc(factor,isSimpleValue));
            }
        }
    }

    /// <summary>
    /// Returns null, not an empty list, when no parser matches.
    /// </summary>
    public List<IRewardParser> GetParser(RewardType type) {
        List<IRewardParser> ret = null;
        for (int i = 0, imax = m_Parsers.Count; i < imax; i++) {
            var parser = m_Parsers[i];
            if (parser.Type == type) {
                ret ??= new List<IRewardParser>();

                ret.Add(parser);
            }
        }

        return ret;
    }

    public IRewardParser GetSimpleParser(RewardType type) {
        for (int i = 0, imax = m_Parsers.Count; i < imax; i++) {
            var parser = m_Parsers[i];
            if (parser.Type == type) {
                return parser;
            }
        }

        return null;
    }

    public List<string> GetDesc(float factor = 1f) {
        List<string> ret = new List<string>();
        for (int i = 0, imax = m_Parsers.Count; i < imax; i++) {
            var parser = m_Parsers[i];
            ret.Add(parser.Desc(factor));
        }

        return ret;
    }

    public string GetDesc(float factor, string split) {
        string ret = "";
        for (int i = 0, imax = m_Parsers.Count; i < imax; i++) {
            // The separator goes only between entries, so three entries get two separators.
            if (i > 0) {
                ret += split;
            }

            var parser = m_Parsers[i];
            ret += parser.Desc(factor);
        }

        return ret;
    }

    public string GetDesc(string split) {
        return GetDesc(1f, split);
    }

    public bool CheckEnoughCost(float factor = 1f) {
        if (m_Parsers.Count > 0) {
            for (int i = 0; i < m_Parsers.Count; i++) {
                // Every parser is checked with id -1 whatever its target type. The first shortfall
                // returns false, and an empty list passes.
                if (!m_Parsers[i].CheckEnoughCost(-1, factor))
                    return false;
            }
        }

        return true;
    }

    public int GetAmount(RewardType type, float factor = 1f) {
        if (m_Parsers.Count > 0) {
            for (int i = 0; i < m_Parsers.Count; i++) {
                var parser = m_Parsers[i];
                if (parser.Type == type) {
                    // Only the first parser of the type counts. Its FixFactor-scaled Amount times
                    // factor is truncated, so 15 at factor 1.5 gives 22.
                    return (int)(parser.Amount * factor);
                }
            }
        }

        return 0;
    }

    public void Impl() { }

    public void Recover() {
        if (m_Parsers.Count > 0) {
            for (int i = 0, imax = m_Parsers.Count; i < imax; i++) {
                // Each parser is returned to the pool, then the list is emptied for reuse.
                Singleton<PoolManager>.Instance.Recover(m_Parsers[i]);
            }

            m_Parsers.Clear();
        }
    }
}
