using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The click listener of a UI object: one per GameObject, its sound played on each handled click.
/// </summary>
public class UIEventListener : MonoBehaviour, IPointerClickHandler
{
    public Action<PointerEventData> onClick;

    private string m_ClickSound;

    /// <summary>
    /// The object's listener, added on first use; the sound given replaces the last one.
    /// </summary>
    public static UIEventListener Get(GameObject go, string clickSound)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null)
        {
            listener = go.AddComponent<UIEventListener>();
        }
        listener.m_ClickSound = clickSound;
        return listener;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (this.onClick != null)
        {
            Singleton<AudioManager>.Instance.PlaySound(this.m_ClickSound);
            this.onClick(eventData);
        }
    }
}
