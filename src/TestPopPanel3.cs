/*
 * Minimal pop-up panel that closes itself when its Masker image is clicked. The click handler is
 * set in AddEvent and cleared in RemoveEvent.
 */
using UnityEngine;
using UnityEngine.UI;
using Map;
using DG.Tweening;
using UnityEngine.EventSystems;

public class TestPopPanel3 : Panel
{
    private RawImage Masker;

    #region Override Methods

    public override void Init(System.Type uiType)
    {
        base.Init(uiType);
        // Masker must exist under the panel, because both event methods use it.
        Masker = this.opLogicBase.GetGameObject("Masker").GetComponent<RawImage>();
    }


    protected override void AddEvent()
    {
        UIEventListener.Get(Masker.gameObject, "Click_MapDown").onClick = ClickHandler;
    }

    protected override void RemoveEvent()
    {
        base.RemoveEvent();
        UIEventListener.Get(Masker.gameObject, "Click_MapDown").onClick = null;
    }

    private void ClickHandler(PointerEventData data)
    {
        Singleton<UIManager>.Instance.Close(typeof(TestPopPanel3));
    }

    #endregion
}
