using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The saved data of one placed building.
/// </summary>
public class BuildVo : BaseVo
{
    public long Id { get; set; }
    public int BaseId { get; set; }
    public Vector2Int IsoPosition { get; set; }
    public DirectionType Direction { get; set; }
    public int Level { get; set; }
    public UnitProVo ProVo { get; set; }
    /// <summary>While attacking the attack delay, while counting down the end timestamp.</summary>
    public float CooldownTime { get; set; }
    public float StartTime { get; set; }
    public bool IsDead { get; set; }
    public bool IsDismantling { get; set; }
    /// <summary>Item id to the stored item.</summary>
    public Dictionary<int, ItemVo> Store { get; set; }
    /// <summary>The produce line, or the town of a hotel.</summary>
    public int JobTask { get; set; }
    public List<long> BindWorkers { get; } = new List<long>();
    public bool IsExport { get; set; }
    public int Killed { get; set; }
}
