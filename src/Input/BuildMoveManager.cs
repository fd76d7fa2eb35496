using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Move mode: a click on a building picks it up and the preview takes its shape; a second click on
/// a cell where it can stand pays the move cost and puts it there.
/// </summary>
public class BuildMoveManager : BuildInputHandler<BuildMoveManager>
{
    private static readonly Color SelectColor = Color.yellow;

    private BuildProxy m_PickBuild;

    public void StartMoveHandler()
    {
        StartPreview(InputType.BuildMove, Model<BuildModel, BuildModelEventType>.Instance.GetConfigLo(BuildType.Move)[0]);
    }

    protected override string CheckPlace()
    {
        if (m_PickBuild == null)
        {
            return null;
        }

        return GetRefuseKey(m_DraggingProxy.IsoPosition, m_PickBuild.Lo, m_PickBuild);
    }

    protected override void Commit()
    {
        var buildModel = Model<BuildModel, BuildModelEventType>.Instance;
        var isoPos = m_DraggingProxy.IsoPosition;
        if (m_PickBuild == null)
        {
            Pick(buildModel.GetBuild(isoPos));
            return;
        }

        // Dropped on its own cell, the building is put back for free.
        if (isoPos.Equals(m_PickBuild.IsoPosition))
        {
            Drop();
            return;
        }

        var key = CheckPlace();
        if (key != null)
        {
            Refuse(key);
            return;
        }

        if (!Pay(buildModel.GetMoveBuildCost(), "Move", isoPos))
        {
            return;
        }

        // The building is taken off the map and created again at the new cell from its own data;
        // its bound workers are bound again afterwards.
        var vo = m_PickBuild.Vo;
        var type = m_PickBuild.Lo.Type;
        var workers = new List<long>(vo.BindWorkers);
        m_PickBuild = null;
        buildModel.RemoveBuild(vo.Id);
        vo.BindWorkers.Clear();
        vo.IsoPosition = isoPos;
        buildModel.CreateBuild(vo);
        for (int i = 0; i < workers.Count; i++)
        {
            switch (type)
            {
                case BuildType.Home:
                    buildModel.AssignHome(vo.Id, workers[i]);
                    break;
                case BuildType.Rally:
                    buildModel.AssignRallyWork(vo.Id, workers[i]);
                    break;
                default:
                    buildModel.AssignProduceWork(vo.Id, workers[i]);
                    break;
            }
        }

        Drop();
    }

    /// <summary>
    /// Only a building in the World part that is not being dismantled can be picked up; a bare
    /// cell is ignored.
    /// </summary>
    private void Pick(BuildProxy build)
    {
        if (build == null)
        {
            return;
        }

        var tile = Model<MapModel, MapModelEventType>.Instance.GetTile(build.IsoPosition);
        if (tile == null || tile.PartType != PartType.World)
        {
            Refuse("BuildModel_Pop_IsNotEnabled");
            return;
        }

        if (build.IsDismantling)
        {
            Refuse("BuildModel_Pop_IsDismantling");
            return;
        }

        m_PickBuild = build;
        m_PickBuild.OverlayColor = SelectColor;
        SetPreview(build.Lo);
        UpdatePreviewColor();
    }

    /// <summary>
    /// Lets go of the picked building; the preview shows the move marker again.
    /// </summary>
    private void Drop()
    {
        if (m_PickBuild != null)
        {
            m_PickBuild.UpdateValidState();
            m_PickBuild = null;
        }

        SetPreview(m_Lo);
        UpdatePreviewColor();
    }

    public override void ExitHandler()
    {
        Drop();
        base.ExitHandler();
    }
}
