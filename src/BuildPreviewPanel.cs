/*
 * Build menu panel that groups building configs by category once, shows one toggle per allowed
 * category and lists the chosen category's buildings as BuildPreviewItemSubPanel items in a scroll
 * view. Open rebuilds the toggles and selects the requested or last category. Selecting a toggle
 * refreshes the list: unlocked buildings come first, then those whose parents are unlocked, each
 * group ordered by Sort. An unlock event refreshes the list when it concerns the shown category.
 * New-build markers of a category are cleared when leaving it or hiding the panel, and public
 * lookups return toggles and items by category or building id.
 */
using UnityEngine;
using UnityEngine.UI;
using Map;
using System.Collections.Generic;
using DG.Tweening;
using System.Linq;
using UnityEngine.EventSystems;

public class BuildPreviewPanel : Panel
{
    private GameObject m_CloseBg;
    private GameObject m_CloseBtnGo;

    private ToggleGroups<BuildPageTypeToggleItemSubPanel> m_Toggle;
    private ScrollView<BuildPreviewItemSubPanel> m_ScrollView;

    /// <summary>
    /// Maps each category to its configs and is filled once from BuildConfigLO.Dictionary. Only
    /// allowed categories that have configs get a key.
    /// </summary>
    private Dictionary<BuildPageType, List<BuildConfigLO>> m_BuildStore = new Dictionary<BuildPageType, List<BuildConfigLO>>();
    /// <summary>
    /// Category currently shown. It survives close and reopen, so Open without arguments returns to
    /// the last category.
    /// </summary>
    private BuildPageType m_PageType = BuildPageType.Base;
    /// <summary>
    /// Only these categories appear, and their order here sets the toggle order and the index used
    /// by GetPageTag.
    /// </summary>
    private List<BuildPageType> m_ValidPageTypes = new List<BuildPageType>()
    {
        BuildPageType.Base,
        BuildPageType.Produce,
        BuildPageType.Shop,
        BuildPageType.Defence,
    };

    public override void Init(System.Type uiType)
    {
        base.Init(uiType);

        this.m_CloseBtnGo = this.opLogicBase.GetGameObject("CloseBtn");
        this.m_CloseBg = this.opLogicBase.GetGameObject("BackgroundArea");

        Transform toggleParent = this.opLogicBase.GetComponent<Transform>("ToggleBtns");
        GameObject toggleGo = this.opLogicBase.GetGameObject("ToggleItem");
        toggleGo.SetActive(false);

        this.m_Toggle = new ToggleGroups<BuildPageTypeToggleItemSubPanel>();
        this.m_Toggle.Init(toggleParent, toggleGo);
        this.m_Toggle.AddSelectHandler(this.ToggleSelectHandler);

        ScrollRect scrollRect = this.opLogicBase.GetComponent<ScrollRect>("ScrollView");
        GameObject buildGo = this.opLogicBase.GetGameObject("BuildItem");
        buildGo.SetActive(false);

        this.m_ScrollView = new ScrollView<BuildPreviewItemSubPanel>();
        this.m_ScrollView.Init(scrollRect, buildGo);

        this.InitBuildStore();
    }

    private void InitBuildStore()
    {
        // Filled only once, and later calls keep the existing lists. Configs outside the allowed
        // categories are skipped, and list order follows dictionary enumeration until sorting at
        // display time.
        if (this.m_BuildStore.Count <= 0)
        {
            foreach (var pair in BuildConfigLO.Dictionary)
            {
                if (!this.m_ValidPageTypes.Contains(pair.Value.PageType))
                {
                    continue;
                }
                if (!this.m_BuildStore.ContainsKey(pair.Value.PageType))
                {
                    this.m_BuildStore.Add(pair.Value.PageType, new List<BuildConfigLO>());
                }
                this.m_BuildStore[pair.Value.PageType].Add(pair.Value);
            }
        }
    }

    public override void Open(params object[] args)
    {
        // With no configs at all, no toggles are built and only the base opens.
        if (this.m_BuildStore.Count > 0)
        {
            this.m_Toggle.Clear();

            if (args != null && args.Length > 0)
            {
                // An explicit category argument replaces the remembered one.
                this.m_PageType = (BuildPageType)args[0];
            }

            int amount = 0;
            int selectIndex = 0;
            // Toggles are added in m_ValidPageTypes order, so a toggle's index equals its list
            // index. If the category is not in the list, the first toggle is selected.
            for (int i = 0; i < this.m_ValidPageTypes.Count; ++i)
            {
                if (this.m_ValidPageTypes[i] == this.m_PageType)
                {
                    selectIndex = amount;
                }

                this.m_Toggle.AddElm(this.m_ValidPageTypes[i]);
                ++amount;
            }

            this.m_Toggle.SetSelectElm(selectIndex);
        }
        base.Open(args);
    }

    #region Event Handlers

    private void ToggleSelectHandler(BuildPageTypeToggleItemSubPanel item)
    {
        // Clears the new-build markers of the category being left before switching; opening the
        // panel selects the category it shows, so nothing is left then.
        if (item.PageType != this.m_PageType)
        {
            this.RemoveNewBuildTip(this.m_PageType);
        }
        this.RefreshPageType(item.PageType);
    }

    private void RefreshPageType(BuildPageType type)
    {
        this.m_PageType = type;
        // The list is rebuilt from scratch each time.
        this.m_ScrollView.Clear();

        if (this.m_BuildStore.ContainsKey(type))
        {
            List<BuildConfigLO> refreshList = new List<BuildConfigLO>();

            List<BuildConfigLO> doneList = null;
            List<BuildConfigLO> waitingList = null;

            List<BuildConfigLO> list = this.m_BuildStore[type];
            for (int i = 0, length = list.Count; i < length; ++i)
            {
                BuildConfigLO lo = list[i];
                // Unlocked buildings go to doneList. Locked ones go to waitingList only when
                // IsUnlockBuilds accepts their Parents; the rest are not shown.
                if (Model<BuildModel, BuildModelEventType>.Instance.IsUnlockBuild(lo.id))
                {
                    if (doneList == null)
                    {
                        doneList = new List<BuildConfigLO>();
                    }
                    doneList.Add(lo);
                }
                else if (Model<BuildModel, BuildModelEventType>.Instance.IsUnlockBuilds(lo.Parents))
                {
                    if (waitingList == null)
                    {
                        waitingList = new List<BuildConfigLO>();
                    }
                    waitingList.Add(lo);
                }
            }

            if (doneList != null)
            {
                // OrderBy is stable, so equal Sort values keep store order. Unlocked entries
                // always come before waiting ones.
                doneList = doneList.OrderBy(e => e.Sort).ToList();
                refreshList.AddRange(doneList);
            }

            if (waitingList != null)
            {
                waitingList = waitingList.OrderBy(e => e.Sort).ToList();
                refreshList.AddRange(waitingList);
            }

            for (int i = 0; i < refreshList.Count; ++i)
            {
                // Each item gets the config, the UI sorting layer and an order one above this
                // panel, in the argument order the item's Open reads.
                this.m_ScrollView.AddElm(
                    refreshList[i], 
                    "UI",
                    this.LayerSort + 1);
            }
        }

        // Asks the guide model to update on the next frame, after the list has changed.
        Model<GuideModel, GuideModelEventType>.Instance.UpdateAtNextFrame();
    }

    private void RemoveNewBuildTip(BuildPageType type)
    {
        if (this.m_BuildStore.ContainsKey(type))
        {
            List<BuildConfigLO> list = this.m_BuildStore[type];
            for (int i = 0; i < list.Count; ++i)
            {
                BuildConfigLO lo = list[i];
                Model<TipModel, TipModelEventType>.Instance.RemoveNewBuildTip(lo.id);
            }
        }
    }

    #endregion

    /// <summary>
    /// After this panel's own sorting changes, pushes the UI layer and the order one above the
    /// panel to each listed item.
    /// </summary>
    protected override void SortUpdateHandler()
    {
        base.SortUpdateHandler();

        if (this.m_ScrollView != null && this.m_ScrollView.Count > 0)
        {
            for (int i = 0, length = this.m_ScrollView.Count; i < length; ++i)
            {
                this.m_ScrollView.GetElm(i).UpdateSortHandler("UI", this.LayerSort + 1);
            }
        }
    }

    protected override void AddEvent()
    {
        Model<BuildModel, BuildModelEventType>.Instance.AddEventListener(BuildModelEventType.BuildUnlockUpdate, this.BuildUnlockUpdateHandler);

        UIEventListener.Get(this.m_CloseBtnGo, "Close_Page").onClick =
            this.CloseHandler;

        UIEventListener.Get(this.m_CloseBg, "Close_Page").onClick =
            this.CloseHandler;
    }

    protected override void RemoveEvent()
    {
        Model<BuildModel, BuildModelEventType>.Instance.RemoveEventListener(BuildModelEventType.BuildUnlockUpdate, this.BuildUnlockUpdateHandler);

        UIEventListener.Get(this.m_CloseBtnGo, "Click_MapDown").onClick =
            null;

        UIEventListener.Get(this.m_CloseBg, "Click_MapDown").onClick =
            null;

        base.RemoveEvent();
    }

    #region Event Handlers

    private void BuildUnlockUpdateHandler(IEventListener<BuildModelEventType> target, object args)
    {
        // args carries the id of the unlocked building. The list refreshes only if that building
        // belongs to the shown category, which moves it into the unlocked group and can reveal
        // entries whose parents it completes.
        BuildConfigLO lo = BuildConfigLO.Get((int)args);
        if (lo.PageType == this.m_PageType)
        {
            this.RefreshPageType(lo.PageType);
        }
    }

    private void CloseHandler(PointerEventData data)
    {
        Singleton<UIManager>.Instance.Close(typeof(BuildPreviewPanel));       
    }

    #endregion

    public override void Hide()
    {
        // Clears the new-build markers of the shown category when the panel hides.
        this.RemoveNewBuildTip(this.m_PageType);

        base.Hide();
    }

    #region Public Methods

    public bool IsTag(BuildPageType type)
    {
        return this.m_PageType == type;
    }

    /// <summary>
    /// Relies on the toggles having been added in m_ValidPageTypes order. Returns null before Init
    /// or for a category with no toggle.
    /// </summary>
    public GameObject GetPageTag(BuildPageType type)
    {
        if (this.m_Toggle != null)
        {
            int index = this.m_ValidPageTypes.IndexOf(type);
            if (index >= 0 && index < this.m_Toggle.Count)
            {
                return this.m_Toggle.GetElm(index).DisplayObject;
            }
        }

        return null;
    }

    /// <summary>
    /// Linear search over the items now shown. Returns null when the building is not listed, for
    /// example one in another category or one whose parents are locked.
    /// </summary>
    public GameObject GetBuild(int id)
    {
        if (this.m_ScrollView != null)
        {
            for (int i = 0, length = this.m_ScrollView.Count; i < length; ++i)
            {
                BuildPreviewItemSubPanel sub = this.m_ScrollView.GetElm(i);
                if (sub.Lo.id == id)
                {
                    return sub.DisplayObject;
                }
            }
        }

        return null;
    }

    #endregion

    public override bool IsPauseTime
    {
        get
        {
            return true;
        }
    }
}
