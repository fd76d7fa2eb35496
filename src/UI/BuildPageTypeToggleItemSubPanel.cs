/*
 * Shows one category toggle of the build menu: Open stores the page type, and SubPanel's Open then
 * calls Refresh, which sets the label from it.
 */
using UnityEngine.UI;

/// <summary>
/// A category toggle of the build menu; opened with its BuildPageType.
/// </summary>
public class BuildPageTypeToggleItemSubPanel : SubPanel
{
    private BuildPageType m_PageType;
    private Text m_NameText;

    protected override void Init()
    {
        base.Init();

        this.m_NameText = this.opLogicBase.GetComponent<Text>("NameText");
    }

    public override void Open(params object[] args)
    {
        // Stored before base.Open because base.Open ends with Refresh, which reads it.
        this.m_PageType = (BuildPageType)args[0];

        base.Open(args);
    }

    public override void Refresh()
    {
        this.m_NameText.text = LaMgr.GetLa("BuildPageType_" + this.m_PageType);
    }

    public BuildPageType PageType
    {
        get
        {
            return this.m_PageType;
        }
    }
}
