/// <summary>
/// The saved data of a unit on the map.
/// </summary>
public class BaseVo
{
}
