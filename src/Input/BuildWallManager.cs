using Map;

/// <summary>
/// Wall mode: each click on a free cell pays and places a wall, and the mode goes on until a right
/// click; placing a wall refreshes the sprites of its neighbouring walls (BuildModel.CreateBuild).
/// </summary>
public class BuildWallManager : BuildInputHandler<BuildWallManager>
{
    public void StartBuildWall(int configId)
    {
        StartPreview(InputType.WallPreview, BuildConfigLO.Get(configId));
    }

    protected override void Commit()
    {
        if (Place())
        {
            m_DraggingProxy.UpdateRuleTile();
            UpdatePreviewColor();
        }
    }
}
