using UnityEngine;

/// <summary>
/// The default mode: a left click on a building selects it, a click elsewhere clears the selection.
/// </summary>
public class CommonInputHandler : IInputHandler
{
    public void StartHandler()
    {
    }

    public void ExitHandler()
    {
    }

    public void OnUpdate(float deltaTime)
    {
    }

    public void OnMouseLeftUp()
    {
        var isoPos = MapManager.Instance.GetIsoPositionFromMousePosition(Input.mousePosition);
        var buildModel = Model<BuildModel, BuildModelEventType>.Instance;
        buildModel.SetSelectBuild(buildModel.GetBuild(isoPos));
    }

    public void OnMouseLeftUpAnyWhere()
    {
    }

    public void OnMouseLeftDown()
    {
    }

    public bool OnMouseLeftKeepDown()
    {
        return false;
    }

    public void OnMouseRightUp()
    {
    }

    public void OnMouseRightUpAnyWhere()
    {
    }

    public void OnMouseRightDown()
    {
    }

    public void OnMouseRightKeepDown()
    {
    }
}
