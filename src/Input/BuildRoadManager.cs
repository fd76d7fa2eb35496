using UnityEngine;

/// <summary>
/// Road mode: each click on a buildable cell pays the road's build cost and turns the cell into
/// road, until a right click.
/// </summary>
public class BuildRoadManager : BuildInputHandler<BuildRoadManager>
{
    public void StartBuildRoad()
    {
        StartPreview(InputType.RoadPreview, Model<BuildModel, BuildModelEventType>.Instance.GetConfigLo(BuildType.Road)[0]);
    }

    protected override void Commit()
    {
        var isoPos = m_DraggingProxy.IsoPosition;
        var key = CheckPlace();
        if (key != null)
        {
            Refuse(key);
            return;
        }

        if (!Pay(Model<BuildModel, BuildModelEventType>.Instance.GetBuildCost(m_Lo.id, 1), "Road", isoPos))
        {
            return;
        }

        AudioManager.Instance.PlaySound("Build_Create");
        // Roads are walkable, so paths can use them at once.
        MapManager.Instance.FillMapTile(isoPos, TileRuleType.Road, AStarNodeState.Walkable);
        MapManager.Instance.UpdateActorAi();
        UpdatePreviewColor();
    }
}
