using UnityEngine;

/// <summary>
/// The default mode: a left click on any cell of a building selects it, a click elsewhere clears
/// the selection.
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
        BuildProxy select = null;
        foreach (var build in buildModel.BuildStore.Values)
        {
            if (build.OccupationRect().Contains(isoPos))
            {
                select = build;
            }
        }
        buildModel.SetSelectBuild(select);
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
