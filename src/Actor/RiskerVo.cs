using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A resident's saved data.
/// </summary>
public class RiskerVo : ActorVo
{
    public UnitProVo BaseProVo { get; set; } = new UnitProVo();
    public Vector2Int IsoPosition { get; set; }
    public long Home { get; set; }
    /// <summary>
    /// Its place in an exploring team; 0 when it is not in one.
    /// </summary>
    public int BattleIndex { get; set; }
    public int Rank { get; set; } = 1;
    public List<int> Natures { get; set; } = new List<int>();
    /// <summary>
    /// Ids of the worn items (Items.ItemConfigLO).
    /// </summary>
    public List<int> Equips { get; set; } = new List<int>();
    public List<Buffs.BuffParser> Buffs { get; set; } = new List<Buffs.BuffParser>();
    public int Energy { get; set; } = ActorProLimitType.EnergyMaxValue;
    public int Health { get; set; } = ActorProLimitType.HealthMaxValue;
    public int Satiation { get; set; } = ActorProLimitType.SatiationMaxValue;
    public int Recreation { get; set; } = ActorProLimitType.RecreationMaxValue;
    public int WorkTimes { get; set; }
    public int Killed { get; set; }
    public bool IsDead { get; set; }
}
