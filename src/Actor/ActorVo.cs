/// <summary>
/// A unit's saved data: its stats, and what each level adds to them (GrowProVo).
/// </summary>
public class ActorVo
{
    public long Id { get; set; }
    public string Name { get; set; }
    public int Level { get; set; } = 1;
    public UnitProVo ProVo { get; set; } = new UnitProVo();
    public UnitProVo GrowProVo { get; set; } = new UnitProVo();
}
