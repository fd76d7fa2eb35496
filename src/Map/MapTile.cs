/// <summary>
/// The ground of a cell and the kind of map part it lies in.
/// </summary>
public class MapTile
{
    public TileRuleType RuleType { get; set; }

    public PartType PartType { get; set; }
}
