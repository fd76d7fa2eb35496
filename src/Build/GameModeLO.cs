using System.Collections.Generic;

/// <summary>
/// A game mode: its limits and rates.
/// </summary>
public class GameModeLO : ConfigLO<int, GameModeLO>
{
    public int id;
    /// <summary>Whether the build amount limits apply.</summary>
    public bool BuildLimit;
    /// <summary>How far a home's residents go to work, in cells.</summary>
    public int WorkSize;
    /// <summary>Rate of the stats a work costs; a missing stat counts 1.</summary>
    public Dictionary<ActorProType, float> ProConsumeRate;
    /// <summary>Rate of the rewards; a missing type counts 1.</summary>
    public Dictionary<RewardType, float> RewardRate;

    protected override int GetKey()
    {
        return id;
    }
}
