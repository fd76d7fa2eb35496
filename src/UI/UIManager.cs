using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Opens and closes the panels on the layers of one UI root, keeps their sort order, and holds
/// game time while a panel that asks for it is open. Dispatches Open and Close with the panel.
/// </summary>
public class UIManager : SingletonEventListener<UIEventType, UIManager>
{
    /// <summary>
    /// The canvas is this high whatever the screen, and as wide as the screen's aspect makes it.
    /// </summary>
    private const float ReferenceHeight = 720f;
    private const int LayerSortStep = 1000;
    private const int PanelSortStep = 10;

    private GameObject m_Root;
    private readonly Dictionary<LayerType, Transform> m_Layers = new Dictionary<LayerType, Transform>();
    private readonly Dictionary<LayerType, List<Panel>> m_LayerPanels = new Dictionary<LayerType, List<Panel>>();
    private readonly Dictionary<Type, Panel> m_Panels = new Dictionary<Type, Panel>();

    #region Public Methods

    /// <summary>
    /// Opens the panel of that type on top of the layer, making it on first use; an open panel
    /// moves to the top and gets the new args. No args give the panel's Open null.
    /// </summary>
    public Panel Open(Type panelType, LayerType layer, params object[] args)
    {
        if (args != null && args.Length == 0)
        {
            args = null;
        }

        Panel panel;
        if (!this.m_Panels.TryGetValue(panelType, out panel) || panel.DisplayObject == null)
        {
            panel = (Panel)Activator.CreateInstance(panelType);
            panel.Init(panelType);
            this.m_Panels[panelType] = panel;
        }

        bool wasOpen = panel.IsOpen;
        this.RemoveFromLayers(panel);
        panel.DisplayObject.transform.SetParent(this.GetLayer(layer), false);
        this.m_LayerPanels[layer].Add(panel);
        this.UpdateSort(layer);

        panel.Open(args);

        if (!panel.IsOpen)
        {
            // The panel refused to open (e.g. its args are missing).
            this.RemoveFromLayers(panel);
            return panel;
        }
        if (!wasOpen)
        {
            this.HoldTime(panel, true);
        }
        this.DispatchEvent(UIEventType.Open, panel);
        return panel;
    }

    public void Close(Type panelType)
    {
        Panel panel;
        if (!this.m_Panels.TryGetValue(panelType, out panel) || !panel.IsOpen)
        {
            return;
        }

        panel.Close();
        this.RemoveFromLayers(panel);
        this.HoldTime(panel, false);
        this.DispatchEvent(UIEventType.Close, panel);
    }

    public bool IsOpen(Type panelType)
    {
        Panel panel;
        return this.m_Panels.TryGetValue(panelType, out panel) && panel.IsOpen;
    }

    /// <summary>
    /// Whether the pointer is over a UI object, so the map should not take the click.
    /// </summary>
    public bool IsRaycastUI()
    {
        return EventSystem.current != null && EventSystem.current.IsPointerOverGameObject();
    }

    /// <summary>
    /// A screen point (pixels) as a point of the canvas, both from the bottom left.
    /// </summary>
    public Vector3 GetCanvasFitPosition(Vector3 screenPosition)
    {
        float scale = ReferenceHeight / Screen.height;
        return new Vector3(screenPosition.x * scale, screenPosition.y * scale, 0f);
    }

    public Vector2 CanvasSize
    {
        get
        {
            return new Vector2(Screen.width * ReferenceHeight / Screen.height, ReferenceHeight);
        }
    }

    #endregion

    /// <summary>
    /// The UI root, made on first use: a canvas with one child per layer, in draw order.
    /// </summary>
    private Transform GetLayer(LayerType layer)
    {
        if (this.m_Root == null)
        {
            this.m_Root = new GameObject("UIRoot", typeof(RectTransform), typeof(Canvas));
            foreach (LayerType type in Enum.GetValues(typeof(LayerType)))
            {
                GameObject layerGo = new GameObject(type.ToString(), typeof(RectTransform));
                layerGo.transform.SetParent(this.m_Root.transform, false);
                this.m_Layers[type] = layerGo.transform;
                this.m_LayerPanels[type] = new List<Panel>();
            }
        }
        return this.m_Layers[layer];
    }

    private void RemoveFromLayers(Panel panel)
    {
        foreach (KeyValuePair<LayerType, List<Panel>> pair in this.m_LayerPanels)
        {
            if (pair.Value.Remove(panel))
            {
                this.UpdateSort(pair.Key);
                return;
            }
        }
    }

    /// <summary>
    /// A panel's sort is its layer's base plus a step for each panel under it in the layer.
    /// </summary>
    private void UpdateSort(LayerType layer)
    {
        List<Panel> panels = this.m_LayerPanels[layer];
        for (int i = 0; i < panels.Count; ++i)
        {
            panels[i].SetLayerSort((int)layer * LayerSortStep + (i + 1) * PanelSortStep);
        }
    }

    /// <summary>
    /// Game time stops while any panel that pauses it is open.
    /// </summary>
    private void HoldTime(Panel panel, bool isOpen)
    {
        if (panel.IsPauseTime)
        {
            if (isOpen)
            {
                Singleton<UpdateManager>.Instance.Pause();
            }
            else
            {
                Singleton<UpdateManager>.Instance.Resume();
            }
        }
    }
}
