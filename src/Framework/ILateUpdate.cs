/// <summary>
/// Ticked by UpdateManager while game time runs.
/// </summary>
public interface ILateUpdate
{
    void OnLateUpdate(float deltaTime);
}
