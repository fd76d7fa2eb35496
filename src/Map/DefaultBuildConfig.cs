/// <summary>
/// A building that a new game starts with.
/// </summary>
public class DefaultBuildConfig
{
    public int BaseId;
    public int x;
    public int y;
    public DirectionType Direction;
}
