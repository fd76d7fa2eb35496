using UnityEngine;

/// <summary>
/// One reward or cost of a RewardList: made by RewardModel.GetParser and given back to the pool.
/// </summary>
public interface IRewardParser : IPoolInstance
{
    RewardType Type { get; }

    /// <summary>
    /// True when another parser of the same type may be merged into this one.
    /// </summary>
    bool IsOverlay { get; }

    /// <summary>
    /// The raw amount, used for merging.
    /// </summary>
    int BaseAmount { get; set; }

    /// <summary>
    /// The amount shown, with the game mode's rate.
    /// </summary>
    int Amount { get; }

    RewardTargetType TargetType { get; }

    void Init(jsonDataLo.RewardLo lo);

    bool WriteIn(long id, float factor);

    bool WriteIn(Vector3 from, long id, float factor);

    bool CostIn(long id, float factor);

    bool CheckEnoughCost(long id, float factor);

    string Desc(float factor, bool isSimpleValue = true);
}
