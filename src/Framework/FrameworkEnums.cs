public enum BaseModelEvent
{
}

public enum LanguageType
{
    CN,
    EN,
}

/// <summary>
/// Sub-folders of Resources/Prefabs.
/// </summary>
public enum PrefabSubFolderName
{
    Builds,
    MapTiles,
    Actors,
}
