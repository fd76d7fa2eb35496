using System;
using UnityEngine;

/// <summary>
/// A row of sub panels of which one is selected: a click on an element selects it, and each
/// selection calls the select handlers with the element.
/// </summary>
public class ToggleGroups<T> : ScrollView<T> where T : SubPanel, new()
{
    private Action<T> m_SelectHandler;

    public void Init(Transform parent, GameObject itemTemplate)
    {
        this.InitList(parent, itemTemplate);
    }

    public void AddSelectHandler(Action<T> handler)
    {
        this.m_SelectHandler += handler;
    }

    public override T AddElm(params object[] args)
    {
        T elm = base.AddElm(args);
        UIEventListener.Get(elm.DisplayObject, "Click_MapDown").onClick = data => this.SetSelectElm(this.IndexOf(elm));
        return elm;
    }

    public void SetSelectElm(int index)
    {
        if (this.m_SelectHandler != null)
        {
            this.m_SelectHandler(this.GetElm(index));
        }
    }
}
