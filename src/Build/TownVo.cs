/// <summary>
/// A town that sends visitors to the hotels.
/// </summary>
public class TownVo
{
    public int Id { get; set; }
}
