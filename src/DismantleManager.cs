/*
 * Runs the dismantle mode: a marker proxy follows the mouse while dragged, or the screen centre
 * otherwise, and the build under it is tinted red. A click on the marker spends gold to remove
 * that build or a bare road tile. StartDismantle sets up the marker and switches InputManager to
 * DismantlePreview, which then feeds OnUpdate and the mouse callbacks here. Leaving the mode
 * through ChangeMode calls ExitHandler. The per-frame update, the mouse handlers and the dismantle
 * calls share m_LastSelectBuild and m_DraggingProxy, so each path restores the old selection
 * before picking a new one.
 */
using System;
using System.Collections.Generic;
using Map;
using UnityEngine;

public class DismantleManager : Singleton<DismantleManager>, IInputHandler
{
    /// <summary>
    /// Set by StartDismantle and cleared by ExitHandler, so a second StartDismantle while the mode
    /// is active does nothing.
    /// </summary>
    private bool m_IsRunning;

    /// <summary>
    /// Cell OnUpdate last placed the marker from; OnUpdate does no work while the tracked cell
    /// still equals it.
    /// </summary>
    private Vector2Int m_LastMoveIsoPosition;
    /// <summary>
    /// Build under the marker and the target of Dismantle; tinted with SelectColor only when it can
    /// be dismantled and is not already dismantling.
    /// </summary>
    private BuildProxy m_LastSelectBuild;

    /// <summary>
    /// Marker proxy created on the first StartDismantle and reused, only hidden and shown, on later
    /// runs.
    /// </summary>
    private BuildProxy m_DraggingProxy;
    /// <summary>
    /// Cell under the screen centre when the last drag ended; in Mouse mode OnUpdate keeps the
    /// marker still until the centre cell differs from it.
    /// </summary>
    private Vector2Int m_ReleaseDragCenterPosition;
    /// <summary>
    /// Cell where the current drag began, which OnMouseLeftUp uses to tell a click from a drag.
    /// </summary>
    private Vector2Int m_DragStartIsoPosition;

    private Vector2Int m_CurMoveIsoPosition;
    private static readonly Color SelectColor = Color.red;

    /// <summary>
    /// Reads the marker's config, so StartDismantle must have created the marker first.
    /// </summary>
    public string Name => m_DraggingProxy.Lo.Name;

    private BuildConfigLO m_DismantleLo;

    /// <summary>
    /// Taken from the build model with no argument, so it does not depend on which build is
    /// selected.
    /// </summary>
    public int Cost => Model<BuildModel, BuildModelEventType>.Instance.GetDismantleBuildCost();

    /// <summary>
    /// Set to Mouse by a press on the marker; OnUpdate switches it to Camera once the screen centre
    /// leaves the cell recorded at drag release.
    /// </summary>
    private InputBuildDragMode m_DragMode;
    private bool m_IsDragging;

    public void StartHandler()
    {
    }

    /// <summary>
    /// Called by InputManager.ChangeMode when another mode takes over. A selected build that is
    /// already dismantling keeps its look and stays referenced; any other one is refreshed and
    /// dropped.
    /// </summary>
    public void ExitHandler()
    {
        m_IsRunning = false;

        if (m_DraggingProxy != null)
        {
            m_DraggingProxy.gameObject.SetActive(false);
        }

        if (m_LastSelectBuild != null)
        {
            if (!m_LastSelectBuild.IsDismantling)
            {
                m_LastSelectBuild.UpdateValidState();
                m_LastSelectBuild = null;
            }
        }
        m_LastMoveIsoPosition = new Vector2Int(9999, 9999);

        // Undoes the HideActors and Pause done at the end of StartDismantle.
        MapManager.Instance.ShowActors();
        UpdateManager.Instance.Resume();
    }

    public void StartDismantle()
    {
        if (m_IsRunning)
        {
            return;
        }

        m_IsRunning = true;


        // All three start at (9999, 9999) so the first OnUpdate treats its cell as new. If an old
        // Mouse drag mode is left over, the centre cell differs from the release position, so
        // Camera mode is chosen. This holds unless the cell is itself (9999, 9999).
        m_LastMoveIsoPosition = new Vector2Int(9999, 9999);
        m_CurMoveIsoPosition = new Vector2Int(9999, 9999);
        m_ReleaseDragCenterPosition = new Vector2Int(9999, 9999);

        if (m_DraggingProxy == null)
        {
            // The first config of type Dismantle in the dictionary's enumeration order gives the
            // marker its look and its Name.
            foreach (var item in BuildConfigLO.Dictionary)
            {
                if (item.Value.Type == BuildType.Dismantle)
                {
                    m_DismantleLo = item.Value;
                    break;
                }
            }

            m_DraggingProxy = Model<BuildModel, BuildModelEventType>.Instance.GetNewBuildProxy();
            m_DraggingProxy.gameObject.name = "PreviewDismantle";

            var vo = new BuildVo();
            vo.Id = -1;
            vo.BaseId = m_DismantleLo.id;
            vo.IsoPosition = Vector2Int.zero;
            vo.Direction = DirectionType.RightDown;

            m_DraggingProxy.UpdateInfo(vo, true);
            m_DraggingProxy.IsShowAffectArea = false;
            m_DraggingProxy.IsShowAttackArea = false;

            MapManager.Instance.AddTempBuild(m_DraggingProxy.gameObject);
        }

        m_DraggingProxy.IsSelectBuild = true;
        m_DraggingProxy.gameObject.SetActive(true);
        // ChangeMode calls ExitHandler on the previous handler, which for RepairManager shows
        // actors and resumes updates; hiding and pausing come after it so that this exit does not
        // undo them.
        InputManager.Instance.ChangeMode(InputType.DismantlePreview);

        // Places the marker and the selection at once instead of waiting for the next frame.
        OnUpdate(0);

        MapManager.Instance.HideActors();
        UpdateManager.Instance.Pause();
    }

    /// <summary>
    /// Moves the marker to the tracked cell and moves the red tint to the build there. The tracked
    /// cell is the mouse cell while dragging and the screen-centre cell in Camera mode. After a
    /// drag in Mouse mode, nothing moves until the camera shifts the centre: with release centre
    /// (4,4), a centre still at (4,4) returns early, while a centre at (5,4) switches to Camera.
    /// </summary>
    public void OnUpdate(float deltaTime)
    {
        if (m_DraggingProxy != null)
        {
            switch (m_DragMode)
            {
                case InputBuildDragMode.Mouse:
                    if (!m_IsDragging)
                    {
                        var dis = Vector2Int.Distance(MapManager.Instance.GetIsoPositionFromMousePosition(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0)), m_ReleaseDragCenterPosition);
                        if (dis > 0)
                        {
                            m_DragMode = InputBuildDragMode.Camera;
                        }
                        else
                        {
                            return;
                        }
                    }
                    else
                    {
                        m_CurMoveIsoPosition = MapManager.Instance.GetIsoPositionFromMousePosition(Input.mousePosition);
                    }

                    break;

                default:
                    m_CurMoveIsoPosition = MapManager.Instance.GetIsoPositionFromMousePosition(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0));
                    break;
            }

            // Distance is zero only for the same cell, so repeated frames on one cell skip the
            // lookups and the move sound.
            if (Vector2Int.Distance(m_CurMoveIsoPosition, m_LastMoveIsoPosition) <= 0)
            {
                return;
            }

            m_LastMoveIsoPosition = m_CurMoveIsoPosition;

            var node = Model<MapModel, MapModelEventType>.Instance.GetNode(m_CurMoveIsoPosition);
            // Off the map the marker is hidden and the old selection keeps its tint, because this
            // return comes before the selection changes.
            if (node == null)
            {
                m_DraggingProxy.gameObject.SetActive(false);
                return;
            }
            else
            {
                if (!CameraManager.Instance.IsTransition)
                {
                    AudioManager.Instance.PlaySound("Build_Move");
                }
            }

            m_DraggingProxy.gameObject.SetActive(true);
            m_DraggingProxy.IsoPosition = m_CurMoveIsoPosition;
            m_DraggingProxy.UpdateOccupationRect();
            m_DraggingProxy.UpdateValidState();

            // Only a build that could have been tinted is refreshed; any other reference is simply
            // overwritten below.
            if (m_LastSelectBuild != null)
            {
                if (m_LastSelectBuild.Lo.IsDismantle && !m_LastSelectBuild.IsDismantling)
                {
                    m_LastSelectBuild.UpdateValidState();
                    m_LastSelectBuild = null;
                }
            }

            m_LastSelectBuild = Model<BuildModel, BuildModelEventType>.Instance.GetBuild(m_CurMoveIsoPosition);
            if (m_LastSelectBuild != null)
            {
                if (m_LastSelectBuild.Lo.IsDismantle && !m_LastSelectBuild.IsDismantling)
                {
                    m_LastSelectBuild.OverlayColor = SelectColor;
                }
            }

        }
    }

    public void OnMouseRightUpAnyWhere()
    {

    }

    /// <summary>
    /// Acts on the marker's cell. Outside the World part it only shows a message. With no build
    /// selected, a Road tile becomes buildable Grass for the dismantle cost and actor AI is
    /// updated; an empty tile that is not road does nothing.
    /// </summary>
    public void Dismantle()
    {
        var tile = Model<MapModel, MapModelEventType>.Instance.GetTile(m_DraggingProxy.IsoPosition);
        if (tile == null)
        {
            return;
        }

        if (tile.PartType != PartType.World)
        {
            PopMgr.Instance.Show(LaMgr.GetLa("BuildModel_Pop_IsNotEnabled"));
            return;
        }

        if (m_LastSelectBuild == null)
        {
            if (tile.RuleType == TileRuleType.Road)
            {
                var gold = Model<BuildModel, BuildModelEventType>.Instance.GetDismantleBuildCost();
                if (Model<WalletModel, WalletModelEvent>.Instance.Gold < gold)
                {
                    PopMgr.Instance.Show(LaMgr.GetLa("Common_Pop_NotEnoughGold"));
                    return;
                }

                AudioManager.Instance.PlaySound("Build_Dismantle");
                Model<WalletModel, WalletModelEvent>.Instance.Gold -= gold;
                Model<UserModel, UserModelEventType>.Instance.AddOtherCostLog(-gold);

                MapManager.Instance.FillMapTile(m_DraggingProxy.IsoPosition, TileRuleType.Grass, AStarNodeState.Buildable);
                MapManager.Instance.UpdateActorAi();
            }
            return;
        }

        DismantleBuild(m_LastSelectBuild);
    }

    /// <summary>
    /// Looks the build up by id, then runs the same checks as the proxy overload.
    /// </summary>
    public bool DismantleBuild(long id)
    {
        return DismantleBuild(Model<BuildModel, BuildModelEventType>.Instance.GetBuild(id));
    }

    /// <summary>
    /// Returns true only when the build was dismantled. A null build or missing tile fails
    /// silently. The World part, dismantle flag, running dismantle, gold and, for Rally builds,
    /// active battles are then checked in that order, each showing a message on failure. Gold is
    /// charged only after every check passes.
    /// </summary>
    public bool DismantleBuild(BuildProxy build)
    {
        if (build == null)
        {
            return false;
        }

        var tile = Model<MapModel, MapModelEventType>.Instance.GetTile(build.IsoPosition);
        if (tile == null)
        {
            return false;
        }

        if (tile.PartType != PartType.World)
        {
            PopMgr.Instance.Show(LaMgr.GetLa("BuildModel_Pop_IsNotEnabled"));
            return false;
        }

        var gold = Model<BuildModel, BuildModelEventType>.Instance.GetDismantleBuildCost();
        if (!build.Lo.IsDismantle)
        {
            PopMgr.Instance.Show(LaMgr.GetLa("BuildModel_Pop_CantDismantle"));
            return false;
        }

        if (build.IsDismantling)
        {
            PopMgr.Instance.Show(LaMgr.GetLa("BuildModel_Pop_IsDismantling"));
            return false;
        }

        if (Model<WalletModel, WalletModelEvent>.Instance.Gold < gold)
        {
            PopMgr.Instance.Show(LaMgr.GetLa("Common_Pop_NotEnoughGold"));
            return false;
        }
        
        if (build.Lo.Type == BuildType.Rally) {
            if (BattleManager.Instance.GetBattleCount() > 0)
            {
                PopMgr.Instance.Show(LaMgr.GetLa("BuildModel_Pop_CantDismantleWhenExploring"));
                return false;
            }
        }

        // With a zero cost no gold popup is shown, but the sound, the deduction and the cost log
        // still run.
        if (gold != 0)
        {
            var rewardPop = ActorProUtils.GetRewardPopArgs("Dismantle", RewardType.Gold, -gold);
            if (rewardPop != null)
            {
                RewardPopManager.Instance.PlayPop(rewardPop, MapManager.Instance.GetWorldPosition(build.IsoPosition));
            }
        }

        AudioManager.Instance.PlaySound("Build_Dismantle");
        Model<WalletModel, WalletModelEvent>.Instance.Gold -= gold;
        Model<UserModel, UserModelEventType>.Instance.AddOtherCostLog(-gold);

        build.Dismantle();
        // Drops the build from the selection once its dismantling has begun.
        m_LastSelectBuild = null;
        return true;
    }

    public void OnMouseLeftUp()
    {
        // While dragging, OnUpdate keeps moving the marker to the mouse cell, so the marker
        // usually matches the release cell; the drag-start check is what separates a click from a
        // drag. Pressing and releasing on marker cell (3,4) dismantles, while a drag from (3,4) to
        // (5,4) only moves the marker.
        var isoPos = MapManager.Instance.GetIsoPositionFromMousePosition(Input.mousePosition);

        // A drag that ends off the cell it started on only drops the marker there.
        if (m_DraggingProxy.IsoPosition.Equals(isoPos) && (!m_IsDragging || m_DragStartIsoPosition.Equals(isoPos)))
        {
            Dismantle();
            m_IsDragging = false;
            return;
        }

        // Any other release moves the marker to the released cell and selects the build there, as
        // OnUpdate does.
        if (m_LastSelectBuild != null)
        {
            if (m_LastSelectBuild.Lo.IsDismantle && !m_LastSelectBuild.IsDismantling)
            {
                m_LastSelectBuild.UpdateValidState();
                m_LastSelectBuild = null;
            }
        }

        var node = Model<MapModel, MapModelEventType>.Instance.GetNode(isoPos);
        // Releasing off the map hides the marker and ends the drag without choosing a new build.
        if (node == null)
        {
            m_DraggingProxy.gameObject.SetActive(false);
            m_IsDragging = false;
            return;
        }

        m_LastSelectBuild = Model<BuildModel, BuildModelEventType>.Instance.GetBuild(isoPos);
        if (m_LastSelectBuild != null)
        {
            if (m_LastSelectBuild.Lo.IsDismantle && !m_LastSelectBuild.IsDismantling)
            {
                m_LastSelectBuild.OverlayColor = SelectColor;
            }
        }


        m_DraggingProxy.IsoPosition = isoPos;
        m_DraggingProxy.UpdateOccupationRect();
        m_DraggingProxy.UpdateValidState();

        // Recording the centre cell at drag end keeps OnUpdate, in Mouse mode, from pulling the
        // marker back to the screen centre until the camera moves.
        if(m_IsDragging)
        {
            m_ReleaseDragCenterPosition = MapManager.Instance.GetIsoPositionFromMousePosition(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0));
            m_IsDragging = false;
        }
    }

    /// <summary>
    /// InputManager forwards this even over UI, so a drag released over a panel still ends and
    /// records the centre cell.
    /// </summary>
    public void OnMouseLeftUpAnyWhere()
    {
        if(m_IsDragging)
        {
            m_ReleaseDragCenterPosition = MapManager.Instance.GetIsoPositionFromMousePosition(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0));
            m_IsDragging = false;
        }        
    }

    /// <summary>
    /// A drag starts only when the press lands on the marker's own cell.
    /// </summary>
    public void OnMouseLeftDown()
    {
        var isoPos = MapManager.Instance.GetIsoPositionFromMousePosition(Input.mousePosition);
        if (m_DraggingProxy.IsoPosition.Equals(isoPos))
        {
            m_DragMode = InputBuildDragMode.Mouse;
            m_IsDragging = true;
            m_DragStartIsoPosition = isoPos;
        }
    }

    /// <summary>
    /// True only while a marker drag is in progress; InputManager passes this value on to its
    /// caller.
    /// </summary>
    public bool OnMouseLeftKeepDown()
    {
        return m_IsDragging;
    }

    /// <summary>
    /// Right-click release leaves the mode; ChangeMode then calls ExitHandler here.
    /// </summary>
    public void OnMouseRightUp()
    {
        CancelDismantle();
    }

    public void OnMouseRightDown()
    {

    }

    public void OnMouseRightKeepDown()
    {

    }

    public void CancelDismantle()
    {
        InputManager.Instance.ChangeMode(InputType.Common);
    }
}
