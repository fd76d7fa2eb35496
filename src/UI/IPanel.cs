/// <summary>
/// A panel that UIManager opens and closes; the args of its events.
/// </summary>
public interface IPanel
{
}
