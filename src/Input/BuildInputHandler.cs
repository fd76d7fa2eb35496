using Map;
using UnityEngine;

/// <summary>
/// The shape the build modes share with dismantle and repair mode: a preview proxy follows either
/// the screen centre (camera mode) or the mouse (while dragging the preview), a left click on the
/// preview's cell commits, a right click cancels, and the world is paused while the mode runs.
/// </summary>
public abstract class BuildInputHandler<T> : Singleton<T>, IInputHandler where T : class, new()
{
    private bool m_IsRunning;

    private Vector2Int m_LastMoveIsoPosition;
    private Vector2Int m_CurMoveIsoPosition;
    private Vector2Int m_ReleaseDragCenterPosition;
    private Vector2Int m_DragStartIsoPosition;

    private InputBuildDragMode m_DragMode;
    private bool m_IsDragging;

    private InputType m_Type;
    protected BuildProxy m_DraggingProxy;
    protected BuildConfigLO m_Lo;

    /// <summary>
    /// Re-entry is ignored while running; ExitHandler clears the flag so the mode can start again.
    /// </summary>
    protected void StartPreview(InputType type, BuildConfigLO lo)
    {
        if (m_IsRunning)
        {
            return;
        }

        m_IsRunning = true;
        m_Type = type;
        m_Lo = lo;

        // Off-map sentinel so the first OnUpdate sees a change and places the preview.
        m_LastMoveIsoPosition = new Vector2Int(9999, 9999);
        m_CurMoveIsoPosition = new Vector2Int(9999, 9999);
        m_ReleaseDragCenterPosition = new Vector2Int(9999, 9999);

        // The preview proxy is created once and reused; each start shows the mode's structure.
        if (m_DraggingProxy == null)
        {
            m_DraggingProxy = Model<BuildModel, BuildModelEventType>.Instance.GetNewBuildProxy();
            MapManager.Instance.AddTempBuild(m_DraggingProxy.gameObject);
        }

        SetPreview(lo);
        m_DraggingProxy.IsSelectBuild = true;
        m_DraggingProxy.gameObject.SetActive(true);
        InputManager.Instance.ChangeMode(type);

        OnUpdate(0);

        MapManager.Instance.HideActors();
        UpdateManager.Instance.Pause();
    }

    /// <summary>
    /// Shows the structure on the preview; id -1 keeps it from matching a real building id.
    /// </summary>
    protected void SetPreview(BuildConfigLO lo)
    {
        var vo = new BuildVo();
        vo.Id = -1;
        vo.BaseId = lo.id;
        vo.IsoPosition = m_DraggingProxy.IsoPosition;
        vo.Direction = DirectionType.RightDown;

        m_DraggingProxy.UpdateInfo(vo, true);
        m_DraggingProxy.gameObject.name = "Preview" + m_Type;
        m_DraggingProxy.IsShowAffectArea = false;
        m_DraggingProxy.IsShowAttackArea = false;
    }

    public void StartHandler()
    {
    }

    /// <summary>
    /// The mode ends, also when another mode starts over it: the preview hides, actors show again
    /// and the world resumes.
    /// </summary>
    public virtual void ExitHandler()
    {
        m_IsRunning = false;
        m_IsDragging = false;
        m_DraggingProxy.gameObject.SetActive(false);
        m_LastMoveIsoPosition = new Vector2Int(9999, 9999);

        MapManager.Instance.ShowActors();
        UpdateManager.Instance.Resume();
    }

    public void OnUpdate(float deltaTime)
    {
        if (m_DraggingProxy == null)
        {
            return;
        }

        var center = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0);
        if (m_DragMode == InputBuildDragMode.Mouse)
        {
            // A dropped preview stays until the camera centre leaves the cell it had at release.
            if (!m_IsDragging)
            {
                if (Vector2Int.Distance(MapManager.Instance.GetIsoPositionFromMousePosition(center), m_ReleaseDragCenterPosition) <= 0)
                {
                    return;
                }
                m_DragMode = InputBuildDragMode.Camera;
            }
            else
            {
                m_CurMoveIsoPosition = MapManager.Instance.GetIsoPositionFromMousePosition(Input.mousePosition);
            }
        }

        if (m_DragMode != InputBuildDragMode.Mouse)
        {
            m_CurMoveIsoPosition = MapManager.Instance.GetIsoPositionFromMousePosition(center);
        }

        if (Vector2Int.Distance(m_CurMoveIsoPosition, m_LastMoveIsoPosition) <= 0)
        {
            return;
        }

        m_LastMoveIsoPosition = m_CurMoveIsoPosition;
        if (!CameraManager.Instance.IsTransition)
        {
            AudioManager.Instance.PlaySound("Build_Move");
        }
        MovePreview(m_CurMoveIsoPosition);
    }

    /// <summary>
    /// Off-map cells hide the preview; elsewhere it shows green where a click would commit, red
    /// where it would be refused.
    /// </summary>
    private void MovePreview(Vector2Int isoPos)
    {
        if (Model<MapModel, MapModelEventType>.Instance.GetNode(isoPos) == null)
        {
            m_DraggingProxy.gameObject.SetActive(false);
            return;
        }

        m_DraggingProxy.gameObject.SetActive(true);
        m_DraggingProxy.IsoPosition = isoPos;
        m_DraggingProxy.UpdateOccupationRect();
        m_DraggingProxy.UpdateValidState();
        UpdatePreviewColor();
    }

    protected void UpdatePreviewColor()
    {
        m_DraggingProxy.SelectRenderOverlayColor = CheckPlace() == null ? Color.green : Color.red;
    }

    /// <summary>
    /// The language key of the refusal a click on the preview's cell gets, or null.
    /// </summary>
    protected virtual string CheckPlace()
    {
        return GetRefuseKey(m_DraggingProxy.IsoPosition, m_DraggingProxy.Lo, null);
    }

    /// <summary>
    /// Acts on the preview's cell.
    /// </summary>
    protected abstract void Commit();

    /// <summary>
    /// A structure can stand where every cell under it is in the World part, buildable and free of
    /// other buildings; the cells of the ignored building count as free.
    /// </summary>
    protected static string GetRefuseKey(Vector2Int isoPos, BuildConfigLO lo, BuildProxy ignore)
    {
        var mapModel = Model<MapModel, MapModelEventType>.Instance;
        var buildModel = Model<BuildModel, BuildModelEventType>.Instance;
        var rect = new RectInt(isoPos.x, isoPos.y, lo.Width, lo.Height);
        for (int i = rect.xMin; i < rect.xMax; i++)
        {
            for (int j = rect.yMin; j < rect.yMax; j++)
            {
                var cell = new Vector2Int(i, j);
                var tile = mapModel.GetTile(cell);
                if (tile == null || tile.PartType != PartType.World)
                {
                    return "BuildModel_Pop_IsNotEnabled";
                }

                if (ignore != null && ignore.OccupationRect().Contains(cell))
                {
                    continue;
                }

                var node = mapModel.GetNode(cell);
                if (node == null || node.Type != AStarNodeState.Buildable)
                {
                    return "BuildModel_Pop_IsOccupied";
                }

                foreach (var build in buildModel.BuildStore.Values)
                {
                    if (build != ignore && build.OccupationRect().Contains(cell))
                    {
                        return "BuildModel_Pop_IsOccupied";
                    }
                }
            }
        }

        return null;
    }

    protected static void Refuse(string key)
    {
        PopMgr.Instance.Show(LaMgr.GetLa(key));
    }

    /// <summary>
    /// Charges the gold with a pop over the cell; refuses when the wallet is short.
    /// </summary>
    protected static bool Pay(int gold, string id, Vector2Int isoPos)
    {
        if (Model<WalletModel, WalletModelEvent>.Instance.Gold < gold)
        {
            Refuse("Common_Pop_NotEnoughGold");
            return false;
        }

        var rewardPop = ActorProUtils.GetRewardPopArgs(id, RewardType.Gold, -gold);
        if (rewardPop != null)
        {
            RewardPopManager.Instance.PlayPop(rewardPop, MapManager.Instance.GetWorldPosition(isoPos));
        }

        Model<WalletModel, WalletModelEvent>.Instance.Gold -= gold;
        Model<UserModel, UserModelEventType>.Instance.AddOtherCostLog(-gold);
        return true;
    }

    /// <summary>
    /// Pays the level-1 build cost and creates the structure at the preview's cell.
    /// </summary>
    protected bool Place()
    {
        var isoPos = m_DraggingProxy.IsoPosition;
        var key = CheckPlace();
        if (key != null)
        {
            Refuse(key);
            return false;
        }

        var buildModel = Model<BuildModel, BuildModelEventType>.Instance;
        if (!Pay(buildModel.GetBuildCost(m_Lo.id, 1), "Build", isoPos))
        {
            return false;
        }

        AudioManager.Instance.PlaySound("Build_Create");
        var vo = buildModel.GetBuildVoFromLo(m_Lo, isoPos);
        vo.Level = 1;
        vo.ProVo = Model<BattleModel, BaseModelEvent>.Instance.GetBuildProVo(m_Lo.Type, vo.Level);
        buildModel.CreateBuild(vo);
        return true;
    }

    /// <summary>
    /// A click on the preview's cell commits; a click elsewhere moves the preview there.
    /// </summary>
    public void OnMouseLeftUp()
    {
        var isoPos = MapManager.Instance.GetIsoPositionFromMousePosition(Input.mousePosition);
        // A drag that ends off the cell it started on only drops the preview there.
        if (m_DraggingProxy.IsoPosition.Equals(isoPos) && m_DraggingProxy.gameObject.activeSelf
            && (!m_IsDragging || m_DragStartIsoPosition.Equals(isoPos)))
        {
            m_IsDragging = false;
            Commit();
            return;
        }

        MovePreview(isoPos);
        OnMouseLeftUpAnyWhere();
    }

    /// <summary>
    /// Records the centre cell at the end of a drag, so OnUpdate can tell when the camera moves
    /// away from the dropped preview.
    /// </summary>
    public void OnMouseLeftUpAnyWhere()
    {
        if (m_IsDragging)
        {
            m_ReleaseDragCenterPosition = MapManager.Instance.GetIsoPositionFromMousePosition(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0));
            m_IsDragging = false;
        }
    }

    /// <summary>
    /// A drag starts only when pressing on the preview's own cell.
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

    public void OnMouseRightUp()
    {
        Cancel();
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

    /// <summary>
    /// Back to common input, which ends the mode (ExitHandler).
    /// </summary>
    public void Cancel()
    {
        InputManager.Instance.ChangeMode(InputType.Common);
    }
}
