/// <summary>
/// One input mode: InputManager hands the frame update and the mouse events to the active one.
/// </summary>
public interface IInputHandler
{
    void StartHandler();

    void ExitHandler();

    void OnUpdate(float deltaTime);

    void OnMouseLeftUp();

    void OnMouseLeftUpAnyWhere();

    void OnMouseLeftDown();

    /// <summary>
    /// True while the handler uses the held press.
    /// </summary>
    bool OnMouseLeftKeepDown();

    void OnMouseRightUp();

    void OnMouseRightUpAnyWhere();

    void OnMouseRightDown();

    void OnMouseRightKeepDown();
}
