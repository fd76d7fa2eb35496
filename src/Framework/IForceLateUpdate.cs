/// <summary>
/// Ticked by UpdateManager even while game time is paused.
/// </summary>
public interface IForceLateUpdate
{
    void OnLateUpdate(float deltaTime);
}
