/// <summary>
/// What a skin shows: the prefab of its look.
/// </summary>
public class SkinVo
{
    public string PrefabName { get; set; }
}
