/// <summary>
/// The saved data of an item stack.
/// </summary>
public class ItemVo
{
    public int Id { get; set; }
    public int Amount { get; set; }
    /// <summary>The building that holds the item.</summary>
    public long FromBuild { get; set; }
    /// <summary>Left durability; a float so that the share of the config's durability keeps its fraction.</summary>
    public float Durability { get; set; }
}
