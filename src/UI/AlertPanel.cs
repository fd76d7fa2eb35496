using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A message to confirm: the sure button closes it and calls the sure handler with its args,
/// the cancel button only closes it.
/// </summary>
public class AlertPanel : Panel
{
    private Text m_ContentText;
    private GameObject m_SureBtnGo;
    private GameObject m_CancelBtnGo;

    private Action<object[]> m_SureHandler;
    private object[] m_SureArgs;

    /// <summary>
    /// Opens the alert over the other panels with the content.
    /// </summary>
    public static AlertPanel Alert(AlertPanelType type, string content, TextAnchor alignment)
    {
        return (AlertPanel)Singleton<UIManager>.Instance.Open(typeof(AlertPanel), LayerType.Pop, type, content, alignment);
    }

    #region Override Methods

    public override void Init(Type uiType)
    {
        base.Init(uiType);

        this.m_ContentText = this.opLogicBase.GetComponent<Text>("ContentText");
        this.m_SureBtnGo = this.opLogicBase.GetGameObject("SureBtn");
        this.m_CancelBtnGo = this.opLogicBase.GetGameObject("CancelBtn");
    }

    /// <summary>
    /// Expects (AlertPanelType, content, TextAnchor); a new alert drops the last sure handler.
    /// </summary>
    public override void Open(params object[] args)
    {
        base.Open(args);

        this.m_SureHandler = null;
        this.m_SureArgs = null;
        this.m_ContentText.text = (string)args[1];
        this.m_ContentText.alignment = (TextAnchor)args[2];
        this.m_CancelBtnGo.SetActive((AlertPanelType)args[0] == AlertPanelType.YesOrNo);
    }

    protected override void AddEvent()
    {
        UIEventListener.Get(this.m_SureBtnGo, "Click_MapDown").onClick = this.SureHandler;
        UIEventListener.Get(this.m_CancelBtnGo, "Close_Page").onClick = this.CancelHandler;
    }

    protected override void RemoveEvent()
    {
        UIEventListener.Get(this.m_SureBtnGo, "Click_MapDown").onClick = null;
        UIEventListener.Get(this.m_CancelBtnGo, "Close_Page").onClick = null;
    }

    #endregion

    public void AddSureHandler(Action<object[]> handler, object[] args)
    {
        this.m_SureHandler = handler;
        this.m_SureArgs = args;
    }

    #region Event Handlers

    private void SureHandler(PointerEventData data)
    {
        Action<object[]> handler = this.m_SureHandler;
        Singleton<UIManager>.Instance.Close(typeof(AlertPanel));
        if (handler != null)
        {
            handler(this.m_SureArgs);
        }
    }

    private void CancelHandler(PointerEventData data)
    {
        Singleton<UIManager>.Instance.Close(typeof(AlertPanel));
    }

    #endregion
}
