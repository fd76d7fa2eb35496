/*
 * Runs the repair mode: a marker follows the mouse while dragged, or the screen centre otherwise,
 * and tints the build under it yellow. A click on the marker pays gold to restore that build to
 * full HP. StartRepair creates the marker and switches InputManager to Repair mode, which then
 * drives OnUpdate and the mouse callbacks; leaving the mode calls ExitHandler. Selection, drag and
 * marker state move as in DismantleManager, except that Cave and Decorate builds are never tinted
 * or repaired and the cost follows the selected build's level.
 */
using System;
using System.Collections.Generic;
using Map;
using UnityEngine;

public class RepairManager : Singleton<RepairManager>, IInputHandler
{
    /// <summary>
    /// Guards StartRepair against running twice; ExitHandler clears it.
    /// </summary>
    private bool m_IsRunning;

    private Vector2Int m_LastMoveIsoPosition;
    /// <summary>
    /// Build under the marker and the target of Repair; tinted yellow unless it is a Cave or
    /// Decorate.
    /// </summary>
    private BuildProxy m_LastSelectBuild;

    private BuildProxy m_DraggingProxy;
    private Vector2Int m_ReleaseDragCenterPosition;
    /// <summary>
    /// Cell where the current drag began, compared with the release cell in OnMouseLeftUp.
    /// </summary>
    private Vector2Int m_DragStartIsoPosition;

    private Vector2Int m_CurMoveIsoPosition;
    private static readonly Color SelectColor = Color.yellow;

    private static readonly Color HideColor = new Color(1, 1, 1, 0);

    /// <summary>
    /// Depends on m_RepairLo, which StartRepair sets.
    /// </summary>
    public string Name => m_RepairLo.Name;

    private BuildConfigLO m_RepairLo;

    /// <summary>
    /// Cost for the selected build's level, or 0 with nothing selected, so it changes as the marker
    /// moves over builds.
    /// </summary>
    public int Cost {
        get {
            if (m_LastSelectBuild != null)
            {
                return Model<BuildModel, BuildModelEventType>.Instance.GetRepairCost(m_LastSelectBuild.Level);
            }
            return 0;
        }
    }

    private InputBuildDragMode m_DragMode;
    private bool m_IsDragging;
    
    public void StartHandler()
    {
    }

    /// <summary>
    /// Called by InputManager when Repair mode is left. Unlike dismantling, any selected build is
    /// refreshed and dropped here.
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
            m_LastSelectBuild.UpdateValidState();
            m_LastSelectBuild = null;
        }
        m_LastMoveIsoPosition = new Vector2Int(9999, 9999);

        MapManager.Instance.ShowActors();
        UpdateManager.Instance.Resume();
    }

    public void StartRepair()
    {
        if (m_IsRunning)
        {
            return;
        }

        m_IsRunning = true;


        // These values make the first OnUpdate treat its cell as new, and, if an old Mouse drag
        // mode is left over, switch to Camera mode. This holds unless the cell is itself (9999,
        // 9999).
        m_LastMoveIsoPosition = new Vector2Int(9999, 9999);
        m_CurMoveIsoPosition = new Vector2Int(9999, 9999);
        m_ReleaseDragCenterPosition = new Vector2Int(9999, 9999);

        if (m_DraggingProxy == null)
        {
            // The first config of type Repair in enumeration order gives the marker its look and
            // its Name.
            foreach (var item in BuildConfigLO.Dictionary)
            {
                if(item.Value.Type == BuildType.Repair)
                {
                    m_RepairLo = item.Value;
                    break;
                }
            }

            m_DraggingProxy = Model<BuildModel, BuildModelEventType>.Instance.GetNewBuildProxy();
            m_DraggingProxy.gameObject.name = "PreviewRepair";

            var vo = new BuildVo();
            vo.Id = -1;
            vo.BaseId = m_RepairLo.id;
            vo.IsoPosition = Vector2Int.zero;
            vo.Direction = DirectionType.RightDown;

            m_DraggingProxy.UpdateInfo(vo, true);
            m_DraggingProxy.IsShowAffectArea = false;
            m_DraggingProxy.IsShowAttackArea = false;

            MapManager.Instance.AddTempBuild(m_DraggingProxy.gameObject);
        }

        m_DraggingProxy.IsSelectBuild = true;
        m_DraggingProxy.gameObject.SetActive(true);
        // Hiding and pausing come after ChangeMode because the previous handler's ExitHandler
        // shows actors and resumes updates.
        InputManager.Instance.ChangeMode(InputType.Repair);
        OnUpdate(0);

        MapManager.Instance.HideActors();
        UpdateManager.Instance.Pause();
    }
    
    /// <summary>
    /// Tracks the same cell as DismantleManager: the mouse cell while dragging, and the
    /// screen-centre cell in Camera mode. In Mouse mode nothing moves until the centre leaves the
    /// cell recorded at drag release. The marker is hidden on cells without a tile or outside the
    /// World part.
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

            if (Vector2Int.Distance(m_CurMoveIsoPosition, m_LastMoveIsoPosition) <= 0)
            {
                return;
            }

            m_LastMoveIsoPosition = m_CurMoveIsoPosition;

            var tile = Model<MapModel, MapModelEventType>.Instance.GetTile(m_CurMoveIsoPosition);
            // This return comes before the selection changes, so the old selection keeps its tint.
            if (tile == null || tile.PartType != PartType.World)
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

            // Only builds that could have been tinted are refreshed; a Cave or Decorate reference
            // is simply overwritten below.
            if (m_LastSelectBuild != null)
            {
                if(m_LastSelectBuild.Lo.Type != BuildType.Cave && m_LastSelectBuild.Lo.Type != BuildType.Decorate)
                {
                    m_LastSelectBuild.UpdateValidState();
                    m_LastSelectBuild = null;
                }
            }

            m_LastSelectBuild = Model<BuildModel, BuildModelEventType>.Instance.GetBuild(m_CurMoveIsoPosition);
            if (m_LastSelectBuild != null)
            {
                if (m_LastSelectBuild.Lo.Type != BuildType.Cave && m_LastSelectBuild.Lo.Type != BuildType.Decorate)
                {
                    m_LastSelectBuild.OverlayColor = SelectColor;
                }
            }
        }
    }

    /// <summary>
    /// Outside the World part this returns without a message; a missing, Cave or Decorate selection
    /// is then ignored by RepairBuild.
    /// </summary>
    public void Repair()
    {
        var tile = Model<MapModel, MapModelEventType>.Instance.GetTile(m_DraggingProxy.IsoPosition);
        if (tile == null || tile.PartType != PartType.World)
        {
            return;
        }

        RepairBuild(m_LastSelectBuild);
    }

    /// <summary>
    /// Returns nothing, so a caller cannot tell whether the repair happened.
    /// </summary>
    public void RepairBuild(long id)
    {
        RepairBuild(Model<BuildModel, BuildModelEventType>.Instance.GetBuild(id));
    }

    /// <summary>
    /// A null, Cave or Decorate build returns silently, while full HP or too little gold shows a
    /// message. On success the gold is deducted and logged as a negative cost, HP is set to HpMax,
    /// and the selection is kept.
    /// </summary>
    public void RepairBuild(BuildProxy build)
    {
        if (build == null)
        {
            return;
        }

        if (build.Lo.Type == BuildType.Cave || build.Lo.Type == BuildType.Decorate)
        {
            return;
        }

        if (build.ProVo.Hp >= build.ProVo.HpMax)
        {
            PopMgr.Instance.Show(LaMgr.GetLa("BuildModel_Pop_CantRepair"));
            return;
        }

        var gold = Model<BuildModel, BuildModelEventType>.Instance.GetRepairCost(build.Level);
        if (Model<WalletModel, WalletModelEvent>.Instance.Gold < gold)
        {
            PopMgr.Instance.Show(LaMgr.GetLa("Common_Pop_NotEnoughGold"));
            return;
        }

        // A zero cost skips only the gold popup; the deduction and the log still run.
        if (gold != 0)
        {
            var rewardPop = ActorProUtils.GetRewardPopArgs("Repair", RewardType.Gold, -gold);
            if (rewardPop != null)
            {
                RewardPopManager.Instance.PlayPop(rewardPop, MapManager.Instance.GetWorldPosition(build.IsoPosition));
            }
        }

        Model<WalletModel, WalletModelEvent>.Instance.Gold -= gold;
        Model<UserModel, UserModelEventType>.Instance.AddOtherCostLog(-gold);

        build.FixHp(build.ProVo.HpMax);
    }

    public void OnMouseRightUpAnyWhere()
    {
        
    }

    public void OnMouseLeftUp()
    {
        // As in DismantleManager, OnUpdate keeps the marker under the mouse while dragging, so the
        // drag-start check separates a click on the marker, which repairs, from a drag, which only
        // moves it. A drag from (2,2) to (6,1) ends with the marker at (6,1) and no repair.
        var isoPos = MapManager.Instance.GetIsoPositionFromMousePosition(Input.mousePosition);

        // A drag that ends off the cell it started on only drops the marker there.
        if (m_DraggingProxy.IsoPosition.Equals(isoPos) && (!m_IsDragging || m_DragStartIsoPosition.Equals(isoPos)))
        {
            Repair();
            m_IsDragging = false;
            return;
        }

        // Any other release moves the marker and the selection to the released cell. Unlike
        // OnUpdate, this checks only for a map node, not for the World part.
        if (m_LastSelectBuild != null)
        {
            if(m_LastSelectBuild.Lo.Type != BuildType.Cave && m_LastSelectBuild.Lo.Type != BuildType.Decorate)
            {
                m_LastSelectBuild.UpdateValidState();
                m_LastSelectBuild = null;
            }
        }

        var node = Model<MapModel, MapModelEventType>.Instance.GetNode(isoPos);
        if (node == null)
        {
            m_DraggingProxy.gameObject.SetActive(false);
            m_IsDragging = false;
            return;
        }

        m_LastSelectBuild = Model<BuildModel, BuildModelEventType>.Instance.GetBuild(isoPos);
        if (m_LastSelectBuild != null)
        {
            if (m_LastSelectBuild.Lo.Type != BuildType.Cave && m_LastSelectBuild.Lo.Type != BuildType.Decorate)
            {
                m_LastSelectBuild.OverlayColor = SelectColor;
            }
        }


        m_DraggingProxy.IsoPosition = isoPos;
        m_DraggingProxy.UpdateOccupationRect();
        m_DraggingProxy.UpdateValidState();

        // Recording the centre cell at drag end keeps the marker where it was dropped until the
        // camera moves.
        if(m_IsDragging)
        {
            m_ReleaseDragCenterPosition = MapManager.Instance.GetIsoPositionFromMousePosition(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0));
            m_IsDragging = false;
        }
    }

    /// <summary>
    /// Reached even over UI, so a drag released on a panel still ends.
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
    /// Only a press on the marker's cell starts a drag and sets Mouse mode.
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

    public bool OnMouseLeftKeepDown()
    {
        return m_IsDragging;
    }

    /// <summary>
    /// Right-click release switches InputManager back to Common mode, which then calls ExitHandler
    /// here.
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
