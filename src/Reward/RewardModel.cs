using System;
using System.Collections.Generic;

/// <summary>
/// Hands out a pooled parser for each reward type.
/// </summary>
public class RewardModel : Model<RewardModel, BaseModelEvent>
{
    private static readonly Dictionary<RewardType, Type> ParserTypes = new Dictionary<RewardType, Type>
    {
        { RewardType.Gold, typeof(GoldRewardParser) },
        { RewardType.Gem, typeof(GemRewardParser) },
        { RewardType.Research, typeof(ResearchRewardParser) },
        { RewardType.ActorItem, typeof(ItemRewardParser) },
    };

    public override string ModelName
    {
        get { return "RewardModel"; }
    }

    /// <summary>
    /// Rewards keep nothing between runs.
    /// </summary>
    public override void InitModelCacheData()
    {
    }

    public override void SaveCacheData()
    {
    }

    /// <summary>
    /// A parser from the pool; Init must be called on it with the reward's data.
    /// </summary>
    public IRewardParser GetParser(RewardType type)
    {
        return (IRewardParser)Singleton<PoolManager>.Instance.Impl(ParserTypes[type]);
    }
}
