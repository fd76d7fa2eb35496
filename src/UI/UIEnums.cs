/// <summary>
/// The UI root's layers, drawn in this order: a later layer is over an earlier one.
/// </summary>
public enum LayerType
{
    Menu,
    Pop,
    Loading,
}

/// <summary>
/// UIManager's events; the args are the IPanel opened or closed.
/// </summary>
public enum UIEventType
{
    Open,
    Close,
}

/// <summary>
/// The build menu's categories.
/// </summary>
public enum BuildPageType
{
    Base,
    Produce,
    Shop,
    Defence,
}

public enum AlertPanelType
{
    /// <summary>A sure and a cancel button.</summary>
    YesOrNo,
}

public enum GuideModelEventType
{
    /// <summary>The guide refreshes its step (no args).</summary>
    Update,
}
