/// <summary>
/// A resident of the town, with a home and work.
/// </summary>
public class RiskerActor : ResidentActor
{
    public override UnitType UnitType => UnitType.Risker;
}
