/// <summary>
/// An item stack and its config.
/// </summary>
public class ItemVoData
{
    public ItemVo Vo { get; set; }

    public int Id => Vo.Id;

    public Items.ItemConfigLO Lo => Items.ItemConfigLO.Get(Vo.Id);
}
