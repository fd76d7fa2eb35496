/// <summary>
/// Events of the map model.
/// </summary>
public enum MapModelEventType
{
    /// <summary>A cell's tile or node changed (args: its Vector2Int cell).</summary>
    TileUpdate,
}

/// <summary>
/// What a path may do on a cell.
/// </summary>
public enum AStarNodeState
{
    /// <summary>Passable, nothing may be built (a road).</summary>
    Walkable,
    /// <summary>Not passable (a building, an unknown part).</summary>
    Blocked,
    /// <summary>Passable, free to build on (grass).</summary>
    Buildable,
}

/// <summary>
/// The ground of a cell.
/// </summary>
public enum TileRuleType
{
    Grass,
    Road,
}

/// <summary>
/// The kind of map part a cell belongs to. An Unknown part hides what stands on it and cannot be
/// changed; only World cells can be dismantled or repaired.
/// </summary>
public enum PartType
{
    Unknown,
    World,
    Race,
}

/// <summary>
/// The way a building or an actor faces.
/// </summary>
public enum DirectionType
{
    Right,
    Down,
    RightDown,
    RightUp,
    LeftUp,
    LeftDown,
}
