using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A list of sub panels made from a template object: each element is a copy of the template
/// under the list's content. Cleared elements are hidden, moved after the shown ones and kept
/// for the next AddElm, so the shown ones stay first, in the order they were added.
/// </summary>
public class ScrollView<T> where T : SubPanel, new()
{
    private Transform m_Content;
    private GameObject m_ItemTemplate;
    private readonly List<T> m_Elms = new List<T>();
    private readonly List<T> m_Caches = new List<T>();

    /// <summary>
    /// Elements go under the scroll view's content, or beside the template when it has none.
    /// </summary>
    public void Init(ScrollRect scrollRect, GameObject itemTemplate)
    {
        this.InitList(scrollRect.content != null ? scrollRect.content : itemTemplate.transform.parent, itemTemplate);
    }

    protected void InitList(Transform content, GameObject itemTemplate)
    {
        this.m_Content = content;
        this.m_ItemTemplate = itemTemplate;
    }

    /// <summary>
    /// Adds an element at the end and opens it with the args.
    /// </summary>
    public virtual T AddElm(params object[] args)
    {
        T elm;
        if (this.m_Caches.Count > 0)
        {
            elm = this.m_Caches[0];
            this.m_Caches.RemoveAt(0);
        }
        else
        {
            GameObject go = Object.Instantiate(this.m_ItemTemplate, this.m_Content);
            go.name = this.m_ItemTemplate.name;
            elm = new T();
            elm.Init(go);
        }
        this.m_Elms.Add(elm);
        elm.Open(args);
        return elm;
    }

    public void Clear()
    {
        for (int i = 0; i < this.m_Elms.Count; ++i)
        {
            this.m_Elms[i].Hide();
            this.m_Elms[i].DisplayObject.transform.SetAsLastSibling();
        }
        this.m_Caches.AddRange(this.m_Elms);
        this.m_Elms.Clear();
    }

    public int Count
    {
        get
        {
            return this.m_Elms.Count;
        }
    }

    public T GetElm(int index)
    {
        return this.m_Elms[index];
    }

    protected int IndexOf(T elm)
    {
        return this.m_Elms.IndexOf(elm);
    }
}
