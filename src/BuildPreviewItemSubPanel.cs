/*
 * Shows one building entry of the build menu: its name, a pooled building model as a preview, a
 * built/limit counter and a new-build marker. Open takes the config, a sorting layer name and a
 * sorting order, and Refresh builds the view from them, graying the entry while the building is
 * locked. Clicking a locked entry asks to unlock it. Clicking an unlocked one starts the matching
 * tool mode or a placement preview, unless the build limit is reached. The preview model comes
 * from the PoolManager and goes back to it on each Refresh and on Hide.
 */
using UnityEngine;
using UnityEngine.UI;
using Map;
using DG.Tweening;
using UnityEngine.EventSystems;

public class BuildPreviewItemSubPanel : SubPanel
{
    private BuildConfigLO m_Lo;
    private string m_SortLayerName;
    private int m_SortingOrder;
    private Text m_NameText;
    private Text m_LimitText;
    private GameObject m_NewBuildTipGo;
    public ImageGrayFx m_GrayFx;
    private Transform m_BuildSkinContainer;

    /// <summary>
    /// Pooled preview model, or null while none is held. Each instance taken from the PoolManager
    /// is recovered before it is replaced or the panel hides.
    /// </summary>
    private BuildSkin m_Skin;

    #region Override Methods

    protected override void Init()
    {
        base.Init();

        m_GrayFx = this.m_DisplayObject.GetComponent<ImageGrayFx>();
        m_NameText = this.opLogicBase.GetComponent<Text>("BuildNameText");
        m_LimitText = this.opLogicBase.GetComponent<Text>("BuildLimitText");
        m_NewBuildTipGo = this.opLogicBase.GetGameObject("NewBuildTip");
        m_BuildSkinContainer = this.opLogicBase.GetGameObject("BuildSkinContainer").transform;
    }

    public override void Open(params object[] arg)
    {
        // Arguments come in a fixed order: config, sorting layer name, sorting order. They are
        // stored before base.Open so they are in place when the base runs.
        this.m_Lo = (BuildConfigLO)arg[0];
        this.m_SortLayerName = (string)arg[1];
        this.m_SortingOrder = (int)arg[2];

        base.Open(arg);
    }

    public override void Refresh()
    {
        // The name is reset first, so the lock text appended below never piles up over repeated
        // refreshes.
        this.m_NameText.text = this.m_Lo.Name;
        // The old model goes back to the pool and a fresh one is taken, so the preview always
        // matches the current config.
        if (this.m_Skin != null)
        {
            Singleton<PoolManager>.Instance.Recover(this.m_Skin);
            this.m_Skin = null;
        }
        if (this.m_Skin == null)
        {
            this.m_Skin = Singleton<PoolManager>.Instance.Impl<BuildSkin>();
        }

        SkinVo skinVo = new SkinVo();
        skinVo.PrefabName = this.m_Lo.PrefabName;

        this.m_Skin.Init(skinVo, PrefabSubFolderName.Builds, this.m_BuildSkinContainer);
        this.m_Skin.Layer = 5;
        this.m_Skin.SortLayerName = this.m_SortLayerName;
        this.m_Skin.SortingOrder = this.m_SortingOrder;
        this.m_Skin.Direction = DirectionType.RightDown;
        this.m_Skin.Scale = 160f;
        this.m_Skin.IsUnderMask = true;

        if (Model<BuildModel, BuildModelEventType>.Instance.IsUnlockBuild(this.m_Lo.id))
        {
            this.m_Skin.IsGray = false;
            this.m_GrayFx.enabled = false;

            // The counter shows only when the game mode enforces limits and this building has a
            // positive limit. For example, 2 built with a limit of 5 shows 2/5.
            int amountLimit = Model<BuildModel, BuildModelEventType>.Instance.GetBuildAmountLimit(this.m_Lo.id);
            if (Model<UserModel, UserModelEventType>.Instance.GameModeLo.BuildLimit && amountLimit > 0)
            {
                this.m_LimitText.gameObject.SetActive(true);
                this.m_LimitText.text = Model<BuildModel, BuildModelEventType>.Instance.GetBuildAmount(this.m_Lo.id) + "/" + amountLimit;
            }
            else
            {
                this.m_LimitText.gameObject.SetActive(false);
            }
        }
        else
        {
            this.m_Skin.IsGray = true;
            this.m_GrayFx.enabled = true;
            // Locked entries get a red lock description appended to the name.
            this.m_NameText.text += ColorUtils.SetTextColor(LaMgr.GetLa("BuildPreviewPanel_LockDesc"), "#FF3300");

            this.m_LimitText.gameObject.SetActive(false);
        }

        // Sets the new-build marker from the current tip state, the same check the NewBuild event
        // runs later.
        UpdateTipHandler(null, null);
    }

    #endregion

    /// <summary>
    /// Stores the new sorting for the next Refresh and applies it at once to the current model, if
    /// there is one.
    /// </summary>
    public void UpdateSortHandler(string sortLayerName, int sortingOrder)
    {
        this.m_SortLayerName = sortLayerName;
        this.m_SortingOrder = sortingOrder;

        if (this.m_Skin != null)
        {
            this.m_Skin.SortLayerName = this.m_SortLayerName;
            this.m_Skin.SortingOrder = this.m_SortingOrder;
        }
    }

    #region Events

    protected override void AddEvent()
    {
        base.AddEvent();

        // 新建建造提示
        Model<TipModel, TipModelEventType>.Instance.AddEventListener(TipModelEventType.NewBuild, this.UpdateTipHandler);

        UIEventListener.Get(this.DisplayObject, "Click_MapDown").onClick = this.ClickHandler;
    }

    protected override void RemoveEvent()
    {
        // 新建建造提示
        Model<TipModel, TipModelEventType>.Instance.RemoveEventListener(TipModelEventType.NewBuild, this.UpdateTipHandler);

        UIEventListener.Get(this.DisplayObject, "Click_MapDown").onClick = null;

        base.RemoveEvent();
    }
    #endregion

    #region Event Handlers

    private void UpdateTipHandler(IEventListener<TipModelEventType> target, object args)
    {
        this.m_NewBuildTipGo.SetActive(Model<TipModel, TipModelEventType>.Instance.HasNewBuildTip(this.m_Lo.id));
    }

    private void ClickHandler(PointerEventData data)
    {
        // A locked entry opens a yes/no alert with the name and research cost filled in.
        // Confirming passes the config id to SureUnlockBuildHandler.
        if (!Model<BuildModel, BuildModelEventType>.Instance.IsUnlockBuild(this.m_Lo.id))
        {
            string content = LaMgr.GetLa("BuildModel_Alert_UnlockBuild");
            content = StringUtils.ReplaceStr(content, "%name%", this.m_Lo.Name);
            content = StringUtils.ReplaceStr(content, "%value%", StringUtils.GetSimpleValue(this.m_Lo.ResearchCost));

            AlertPanel.Alert(AlertPanelType.YesOrNo, content, TextAnchor.MiddleCenter).AddSureHandler(SureUnlockBuildHandler, new object[] { this.m_Lo.id });
        }
        else
        {
            BuildType type = this.m_Lo.Type;
            // Road, dismantle, move and repair entries start their own modes with no limit check.
            switch (type)
            {
                case BuildType.Road:
                    Singleton<BuildRoadManager>.Instance.StartBuildRoad();
                    break;

                case BuildType.Dismantle:
                    Singleton<DismantleManager>.Instance.StartDismantle();
                    break;

                case BuildType.Move:
                    Singleton<BuildMoveManager>.Instance.StartMoveHandler();
                    break;

                case BuildType.Repair:
                    Singleton<RepairManager>.Instance.StartRepair();
                    break;

                default:
                    int amountLimit = Model<BuildModel, BuildModelEventType>.Instance.GetBuildAmountLimit(this.m_Lo.id);
                    // Placement is refused when the limit is enforced and already reached. For
                    // example, a limit of 3 with 3 built shows the popup and returns. A limit of 0
                    // means no cap.
                    if (Model<UserModel, UserModelEventType>.Instance.GameModeLo.BuildLimit 
                        && amountLimit > 0 
                        && amountLimit <= Model<BuildModel, BuildModelEventType>.Instance.GetBuildAmount(this.m_Lo.id))
                    {
                        Singleton<PopMgr>.Instance.Show(LaMgr.GetLa("BuildModel_Pop_AmountLimit"));
                        return;
                    }

                    Singleton<BuildPreviewManager>.Instance.PreviewBuild(this.m_Lo.id);
                    break;
            }
        }
    }

    private void SureUnlockBuildHandler(object[] args)
    {
        // args is the array given to AddSureHandler and holds only the config id.
        int confId = (int)args[0];
        Model<BuildModel, BuildModelEventType>.Instance.UnlockBuild(confId);
    }

    #endregion

    /// <summary>
    /// Exposes the config so the owning panel can find an entry by building id.
    /// </summary>
    public BuildConfigLO Lo
    {
        get
        {
            return this.m_Lo;
        }
    }

    public override void Hide()
    {
        // Returns the preview model to the pool before the panel hides.
        if (this.m_Skin != null)
        {
            Singleton<PoolManager>.Instance.Recover(this.m_Skin);
            this.m_Skin = null;
        }

        base.Hide();
    }
}
