using UnityEngine;

/// <summary>
/// A unit on the map: a building, a resident or an enemy.
/// </summary>
public interface IUnit
{
    long Id { get; }
    UnitType UnitType { get; }
    Vector3 Position { get; }
    bool IsDead { get; }
    /// <summary>
    /// A distance a search stores on the unit to sort by.
    /// </summary>
    float PathDistance { get; set; }
    RangeHandler ViewRangeHandler { get; }
    /// <summary>
    /// Adds value to the HP; true when no HP is left.
    /// </summary>
    bool FixHp(int value);
}
