using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The bar at the bottom of the map: its build button opens the build menu, which closes when an
/// input mode starts from it.
/// </summary>
public class BottomMenuPanel : Panel
{
    private GameObject m_BuildBtnGo;

    public override void Init(System.Type uiType)
    {
        base.Init(uiType);

        this.m_BuildBtnGo = this.opLogicBase.GetGameObject("BuildBtn");
    }

    protected override void AddEvent()
    {
        UIEventListener.Get(this.m_BuildBtnGo, "Click_MapDown").onClick = this.BuildHandler;
        Singleton<InputManager>.Instance.AddEventListener(InputEventType.Update, this.InputUpdateHandler);
    }

    protected override void RemoveEvent()
    {
        UIEventListener.Get(this.m_BuildBtnGo, "Click_MapDown").onClick = null;
        Singleton<InputManager>.Instance.RemoveEventListener(InputEventType.Update, this.InputUpdateHandler);
    }

    private void BuildHandler(PointerEventData data)
    {
        Singleton<UIManager>.Instance.Open(typeof(BuildPreviewPanel), LayerType.Menu);
    }

    private void InputUpdateHandler(IEventListener<InputEventType> target, object args)
    {
        if (Singleton<InputManager>.Instance.Type != InputType.Common)
        {
            Singleton<UIManager>.Instance.Close(typeof(BuildPreviewPanel));
        }
    }
}
