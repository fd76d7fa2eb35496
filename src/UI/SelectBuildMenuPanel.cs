/*
 * Shows the menu of one selected building. Open reads the building's id from the first argument
 * and fills in its name. The buttons act on that stored id: dismantle and repair go through their
 * managers, and close clears the selection in the build model. The handlers are bound in AddEvent
 * while the panel is open and unbound when it hides.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The menu of the selected building, opened with its id: its name, dismantle and repair; close
/// deselects it.
/// </summary>
public class SelectBuildMenuPanel : Panel
{
    private long m_BuildId;

    private Text m_NameText;
    private GameObject m_DismantleBtnGo;
    private GameObject m_RepairBtnGo;
    private GameObject m_CloseBtnGo;

    #region Override Methods

    public override void Init(System.Type uiType)
    {
        base.Init(uiType);

        this.m_NameText = this.opLogicBase.GetComponent<Text>("NameText");
        this.m_DismantleBtnGo = this.opLogicBase.GetGameObject("DismantleBtn");
        this.m_RepairBtnGo = this.opLogicBase.GetGameObject("RepairBtn");
        this.m_CloseBtnGo = this.opLogicBase.GetGameObject("CloseBtn");
    }

    /// <summary>
    /// Expects the building's id (long) as the first argument.
    /// </summary>
    public override void Open(params object[] args)
    {
        base.Open(args);

        // The cast unboxes a long, so a boxed int passed as the first argument would throw here.
        this.m_BuildId = (long)args[0];
        BuildProxy build = Model<BuildModel, BuildModelEventType>.Instance.GetBuild(this.m_BuildId);
        // A missing building leaves the name empty instead of failing, and the id is still kept
        // for the buttons.
        this.m_NameText.text = build != null ? build.Name : "";
    }

    protected override void AddEvent()
    {
        UIEventListener.Get(this.m_DismantleBtnGo, "Click_MapDown").onClick = this.DismantleHandler;
        UIEventListener.Get(this.m_RepairBtnGo, "Click_MapDown").onClick = this.RepairHandler;
        UIEventListener.Get(this.m_CloseBtnGo, "Close_Page").onClick = this.CloseHandler;
    }

    protected override void RemoveEvent()
    {
        UIEventListener.Get(this.m_DismantleBtnGo, "Click_MapDown").onClick = null;
        UIEventListener.Get(this.m_RepairBtnGo, "Click_MapDown").onClick = null;
        UIEventListener.Get(this.m_CloseBtnGo, "Close_Page").onClick = null;
    }

    #endregion

    #region Event Handlers

    /// <summary>
    /// Acts on the id stored by the latest Open.
    /// </summary>
    private void DismantleHandler(PointerEventData data)
    {
        Singleton<DismantleManager>.Instance.DismantleBuild(this.m_BuildId);
    }

    private void RepairHandler(PointerEventData data)
    {
        Singleton<RepairManager>.Instance.RepairBuild(this.m_BuildId);
    }

    private void CloseHandler(PointerEventData data)
    {
        // Clears the build model's selection; this handler does not close the panel itself.
        Model<BuildModel, BuildModelEventType>.Instance.SetSelectBuild(null);
    }

    #endregion
}
