using Map;

/// <summary>
/// Placing a structure: a click on a cell where it can stand pays its build cost and creates it,
/// which ends the mode.
/// </summary>
public class BuildPreviewManager : BuildInputHandler<BuildPreviewManager>
{
    /// <summary>
    /// A wall entry hands over to wall mode.
    /// </summary>
    public void PreviewBuild(int configId)
    {
        var lo = BuildConfigLO.Get(configId);
        if (lo.Type == BuildType.Wall)
        {
            BuildWallManager.Instance.StartBuildWall(configId);
            return;
        }

        StartPreview(InputType.BuildPreview, lo);
    }

    protected override void Commit()
    {
        if (Place())
        {
            Cancel();
        }
    }
}
