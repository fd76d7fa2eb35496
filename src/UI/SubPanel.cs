using UnityEngine;

/// <summary>
/// A part of a panel over one object of its view, e.g. a list element: Open shows it and ends
/// with Refresh, Hide hides it.
/// </summary>
public class SubPanel
{
    protected GameObject m_DisplayObject;
    protected OpLogicBase opLogicBase;
    private bool m_IsOpen;

    /// <summary>
    /// Takes the object to show, then Init.
    /// </summary>
    public void Init(GameObject displayObject)
    {
        this.m_DisplayObject = displayObject;
        this.Init();
    }

    #region Override Methods

    protected virtual void Init()
    {
        this.opLogicBase = new OpLogicBase(this.m_DisplayObject);
    }

    public virtual void Open(params object[] args)
    {
        this.m_DisplayObject.SetActive(true);
        if (!this.m_IsOpen)
        {
            this.m_IsOpen = true;
            this.AddEvent();
        }
        this.Refresh();
    }

    public virtual void Refresh()
    {
    }

    public virtual void Hide()
    {
        this.m_DisplayObject.SetActive(false);
        if (this.m_IsOpen)
        {
            this.m_IsOpen = false;
            this.RemoveEvent();
        }
    }

    protected virtual void AddEvent()
    {
    }

    protected virtual void RemoveEvent()
    {
    }

    #endregion

    public GameObject DisplayObject
    {
        get
        {
            return this.m_DisplayObject;
        }
    }
}
