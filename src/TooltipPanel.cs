/*
 * Tooltip panel that shows a text box near the mouse and hides it when any other panel opens or
 * closes. Open sets the text from its first argument or reuses the last one, and keeps a hidden
 * tip hidden. ShowTip sizes the box by forcing a layout rebuild, then places it above the cursor,
 * switching sides or dropping below it near the canvas edges. HideTip stops listening to UI events
 * and hides the box while the panel itself stays open.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TooltipPanel : Panel
{
    #region Static Variables

    private const float MinKeepWidth = 20f;
    private const float MinKeepHeight = 50f;

    private const float MouseOffsetX = 20f;
    private const float MouseOffsetY = 60f;

    #endregion

    #region Private Variables

    private GameObject m_Root;
    private RectTransform m_RootTransform;
    private RectTransform m_Rect;
    private Text m_Text;
    private string m_Info;

    /// <summary>
    /// False after HideTip, so a reopen without new text keeps the tip hidden.
    /// </summary>
    private bool m_Visible = true;

    #endregion

    #region Override Methods

    public override void Init(Type uiType)
    {
        base.Init(uiType);

        this.m_Root = this.opLogicBase.GetGameObject("ToolTip");
        this.m_RootTransform = this.m_Root.GetComponent<RectTransform>();
        this.m_Rect = this.opLogicBase.GetComponent<RectTransform>("Rect");
        this.m_Text = this.opLogicBase.GetComponent<Text>("Text");

        this.m_Root.SetActive(false);
    }

    public override void Open(params object[] args)
    {
        base.Open(args);

        // With no argument the last text is kept, so reopening shows the previous tip; a new text
        // shows even after the tip was hidden.
        if (args != null && args.Length > 0)
        {
            this.m_Info = (string)args[0];
            this.m_Visible = true;
        }

        if (string.IsNullOrEmpty(this.m_Info))
        {
            this.m_Root.SetActive(false);
        }
        else if (this.m_Visible)
        {
            this.ShowTip(this.m_Info);
        }
        else
        {
            this.HideTip();
        }
    }

    private void UIEventHandler(IEventListener<UIEventType> target, object args)
    {
        // Events raised for the tooltip itself are ignored.
        IPanel panel = args as IPanel;
        if (panel != null && panel != this)
        {
            this.HideTip();
        }
    }

    #endregion

    #region Public Methods

    public void ShowTip(string info)
    {
        // Empty text only hides the box; listeners and sound are left unchanged.
        if (string.IsNullOrEmpty(info))
        {
            this.m_Root.SetActive(false);
            return;
        }

        Singleton<UIManager>.Instance.AddEventListener(UIEventType.Open, UIEventHandler);
        Singleton<UIManager>.Instance.AddEventListener(UIEventType.Close, UIEventHandler);
        Singleton<AudioManager>.Instance.PlaySound("Click_MapDown");

        this.m_Visible = true;
        this.m_Text.text = info;
        this.m_Root.SetActive(true);

        //刷新布局
        UnityEngine.UI.LayoutRebuilder.ForceRebuildLayoutImmediate(this.m_RootTransform);

        // The layout rebuild above runs first, so the sizeDelta read below reflects the new text.
        Vector3 pos = Singleton<UIManager>.Instance.GetCanvasFitPosition(Input.mousePosition);

        var width = this.m_Rect.sizeDelta.x;
        var height = this.m_Rect.sizeDelta.y;

        // Default spot: centered on the cursor horizontally, and above it by half the height plus
        // MouseOffsetY.
        var X = pos.x;
        var Y = pos.y + height / 2 + MouseOffsetY;

        //如果有超出右边的
        if (pos.x + width / 2 + MinKeepWidth + MouseOffsetX > Singleton<UIManager>.Instance.CanvasSize.x)
        {
            // When the box's right side plus margins would pass the canvas width, the box moves to
            // the left of the cursor.
            X = pos.x - width / 2 - MouseOffsetX;
        }
        //如果有超出左边的
        else if (pos.x - width / 2 - MinKeepWidth - MouseOffsetX <= 0)
        {
            // Near the left edge it moves right instead. For example, pos.x 100 and width 200 give
            // 100 − 100 − 20 − 20 = −40 ≤ 0, so X = 100 + 100 + 20 = 220.
            X = pos.x + width / 2 + MouseOffsetX;
        }

        //如果有超出上边的
        if (pos.y + height / 2 + MinKeepHeight + MouseOffsetY > Singleton<UIManager>.Instance.CanvasSize.y)
        {
            // When the top plus margins would pass the canvas height, the box drops below the
            // cursor by the same offsets.
            Y = pos.y - height / 2 - MouseOffsetY;
        }

        this.m_Root.transform.localPosition = new Vector3(X, Y);
    }

    public void HideTip()
    {
        Singleton<UIManager>.Instance.RemoveEventListener(UIEventType.Open, UIEventHandler);
        Singleton<UIManager>.Instance.RemoveEventListener(UIEventType.Close, UIEventHandler);
        Singleton<AudioManager>.Instance.PlaySound("Close_Page");

        this.m_Visible = false;

        if (this.m_Root != null)
        {
            this.m_Root.SetActive(false);
        }
    }
    #endregion
}
