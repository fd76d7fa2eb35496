/*
 * The first Show builds a canvas with one text child, and later calls reuse it. Each Show sets the
 * text, shows the canvas and restarts a 2000 ms timer whose Hide deactivates it. CallLaterForce
 * counts real time, so the message still goes away while game time is paused.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A message over the screen for a few seconds; a new message replaces the one shown.
/// </summary>
public class PopMgr : Singleton<PopMgr>
{
    private const uint ShowTime = 2000;

    private GameObject m_RootGo;
    private Text m_Text;
    private uint m_TimeId;

    public void Show(string message)
    {
        if (m_RootGo == null)
        {
            m_RootGo = new GameObject("PopMsg", typeof(Canvas));
            m_RootGo.GetComponent<Canvas>().sortingOrder = 1000;
            GameObject textGo = new GameObject("Text", typeof(RectTransform), typeof(Text));
            textGo.transform.SetParent(m_RootGo.transform, false);
            m_Text = textGo.GetComponent<Text>();
        }
        Debug.Log("Pop: " + message);
        m_Text.text = message;
        m_RootGo.SetActive(true);
        // A pending hide from the previous message is removed so it cannot cut the new one short.
        // m_TimeId is 0 only when nothing is pending: Hide resets it, and TimerHeap ids start at
        // 1.
        if (m_TimeId > 0)
        {
            Singleton<TimerHeap>.Instance.RemoveTimer(m_TimeId);
        }
        m_TimeId = Singleton<TimerHeap>.Instance.CallLaterForce(ShowTime, Hide);
    }

    private void Hide()
    {
        m_TimeId = 0;
        m_RootGo.SetActive(false);
    }
}
