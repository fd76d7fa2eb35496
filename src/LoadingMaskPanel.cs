/*
 * Shows a loading mask with a message: the first Open argument as text, or the localized default
 * description when no argument is given.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LoadingMaskPanel : Panel
{
    private AdvancedText m_Text;

    #region Override Methods

    public override void Init(System.Type uiType)
    {
        base.Init(uiType);

        this.m_Text = this.opLogicBase.GetComponent<AdvancedText>("TextInfo");
    }

    public override void Open(params object[] arg)
    {
        base.Open(arg);

        if (arg != null && arg.Length > 0)
        {
            this.m_Text.text = arg[0].ToString();
        }
        else
        {
            this.m_Text.text = LaMgr.GetLa("Loading_DefaultDesc");
        }
    }
    #endregion
}
