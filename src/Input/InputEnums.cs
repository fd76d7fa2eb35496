/// <summary>
/// The input modes InputManager switches between.
/// </summary>
public enum InputType
{
    Common,
    BuildPreview,
    RoadPreview,
    DismantlePreview,
    BuildMove,
    Repair,
    WallPreview,
}

public enum InputEventType
{
    Update,
}

/// <summary>
/// What a mode's preview follows: the dragged mouse, or the screen centre.
/// </summary>
public enum InputBuildDragMode
{
    Mouse,
    Camera,
}
