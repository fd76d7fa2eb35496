/// <summary>
/// What a reward pop shows: the value, its look and, for an item, the item.
/// </summary>
public class RewardPopArgs
{
    public int Value { get; set; }
    public string Id { get; set; }
    public RewardPopType Type { get; set; }
    public Items.ItemConfigLO ItemLo { get; set; }
}
