using System;
using UnityEngine;

/// <summary>
/// A screen of the UI, made once from Resources/UI/&lt;its type name&gt; and opened and closed by
/// UIManager: AddEvent when it opens, RemoveEvent when it hides.
/// </summary>
public class Panel : IPanel
{
    private GameObject m_DisplayObject;
    private Canvas m_Canvas;
    private int m_LayerSort;
    private bool m_IsOpen;

    protected OpLogicBase opLogicBase;

    #region Override Methods

    /// <summary>
    /// Makes the view from the panel's prefab, hidden until Open.
    /// </summary>
    public virtual void Init(Type uiType)
    {
        this.m_DisplayObject = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UI/" + uiType.Name));
        this.m_DisplayObject.name = uiType.Name;
        this.m_DisplayObject.SetActive(false);
        this.m_Canvas = this.m_DisplayObject.GetComponent<Canvas>();
        this.opLogicBase = new OpLogicBase(this.m_DisplayObject);
    }

    /// <summary>
    /// Shows the view; args is null when the panel is opened without arguments.
    /// </summary>
    public virtual void Open(params object[] args)
    {
        this.m_DisplayObject.SetActive(true);
        if (!this.m_IsOpen)
        {
            this.m_IsOpen = true;
            this.AddEvent();
        }
    }

    /// <summary>
    /// Hides the view, and with isDestroy drops it (the next Open makes it again).
    /// </summary>
    public virtual void Close(bool isDestroy = false)
    {
        this.Hide();
        if (isDestroy)
        {
            UnityEngine.Object.Destroy(this.m_DisplayObject);
        }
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

    /// <summary>
    /// Called when LayerSort changes: the panel's canvas draws at it.
    /// </summary>
    protected virtual void SortUpdateHandler()
    {
        if (this.m_Canvas != null)
        {
            this.m_Canvas.sortingLayerName = "UI";
            this.m_Canvas.sortingOrder = this.LayerSort;
        }
    }

    /// <summary>
    /// Game time stands still while the panel is open.
    /// </summary>
    public virtual bool IsPauseTime
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Asks that the camera stay put while the panel is open.
    /// </summary>
    public virtual bool IsLockCamera
    {
        get
        {
            return false;
        }
    }

    #endregion

    /// <summary>
    /// Set by UIManager from the panel's layer and its order in it.
    /// </summary>
    internal void SetLayerSort(int sort)
    {
        if (this.m_LayerSort != sort)
        {
            this.m_LayerSort = sort;
            this.SortUpdateHandler();
        }
    }

    public int LayerSort
    {
        get
        {
            return this.m_LayerSort;
        }
    }

    public GameObject DisplayObject
    {
        get
        {
            return this.m_DisplayObject;
        }
    }

    public bool IsOpen
    {
        get
        {
            return this.m_IsOpen;
        }
    }
}
