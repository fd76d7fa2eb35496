/// <summary>
/// Something that UpdateManager ticks: an ILateUpdate or an IForceLateUpdate.
/// </summary>
public interface IMonoHandler
{
}
